/*
 * Holds the choices for copying properties from one saved member onto a list of other members,
 * shown as a property grid under "Copy What". A master AllProperties switch and six per-property
 * switches all start on. Turning the master on forces all six on. Turning the master off leaves
 * them as they were. While the master is on, IsPropertyReadOnly locks every other property so only
 * the master can be changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using IXRARIX.Core.Utility.Reflection;

namespace IXRARIX.VisualPlate.Data.Structure
{
    [DisplayName("Member Copy Data")]
    public class UIMemberPainter : IXRARIX.Data.UIObject
    {
        bool mAllData           = true;
        bool mShape             = true;
        bool mMaterial          = true;
        bool mBeta              = true;
        bool mReleases          = true;
        bool mOneWay            = true;
        bool mOffsets           = true;

        private Member mCopyMember = null;
        private List<Member> mMembers = null;

        /// <summary>
        /// The list is kept by reference, so removing the source member here also removes it from
        /// the caller's list; only its first occurrence is removed.
        /// </summary>
        public UIMemberPainter(Member copy, List<Member> originalMembers)
        {
            mCopyMember = copy;
            mMembers = originalMembers;
            if (mMembers.Contains(copy))
            {
                mMembers.Remove(copy);
            }
        }

        [DisplayName("All Properties")]
        [Description("Copy all saved member properties to the currently selected member(s).")]
        [Category("Copy What")]
        [BooleanText("Yes", "No")] 
        public bool AllProperties
        {
            get { return mAllData; }
            set
            {
                // Assigning the current value does nothing. Turning the master on resets every
                // option to true, while turning it off keeps the six current choices.
                if (value != mAllData)
                {
                    mAllData = value;
                    if (value)
                    {
                        mShape      = true;
                        mMaterial   = true;
                        mBeta       = true;
                        mReleases   = true;
                        mOneWay     = true;
                        mOffsets    = true;
                    }
                }
            }
        }

        [Category("Copy What")]
        [BooleanText("Yes", "No")] 
        [Description("Copy saved member shape and cross section data to the currently selected member(s).")]
        [DisplayName("  Section/Shape")]
        public bool CopySection
        {
            get { return mShape; }
            set
            {
                if (value != mShape )
                {
                    mShape = value;
                    // Turning an option on clears the master switch, but turning it off leaves the
                    // master unchanged. The other five options follow the same rule.
                    if (value)
                    {
                        mAllData = false;
                    }
                }
            }
        }

        [DisplayName("  Material")]
        [Description("Copy saved member material to the currently selected member(s).")]
        [BooleanText("Yes", "No")] 
        [Category("Copy What")]
        public bool CopyMaterial
        {
            get { return mMaterial; }
            set
            {
                if (value != mMaterial)
                {
                    mMaterial = value;
                    if (value)
                    {
                        mAllData = false;
                    }
                }
            }
        }

        [Description("Copy saved member beta angle to the currently selected member(s).")]
        [DisplayName("  Beta Angle")]
        [BooleanText("Yes", "No")] 
        [Category("Copy What")]
        public bool CopyBeta
        {
            get { return mBeta; }
            set
            {
                if (value != mBeta)
                {
                    mBeta = value;
                    if (value)
                    {
                        mAllData = false;
                    }
                }
            }
        }

        [DisplayName("  Releases")]
        [BooleanText("Yes", "No")] 
        [Category("Copy What")]
        [Description("Copy saved member end releases to the currently selected member(s).")]
        public bool CopyReleases
        {
            get { return mReleases; }
            set
            {
                if (value != mReleases)
                {
                    mReleases = value;
                    if (value)
                    {
                        mAllData = false;
                    }
                }
            }
        }

        [Category("Copy What")]
        [DisplayName("  One-Way")]
        [BooleanText("Yes", "No")] 
        [Description("Copy saved member one way status to the currently selected member(s).")]
        public bool CopyOneWay
        {
            get { return mOneWay; }
            set
            {
                if (value != mOneWay)
                {
                    mOneWay = value;
                    if (value)
                    {
                        mAllData = false;
                    }
                }
            }
        }

        [Category("Copy What")]
        [Description("Copy saved member end offsets to the currently selected member(s).")]
        [DisplayName("  Offsets")]
        [BooleanText("Yes", "No")] 
        public bool CopyOffsets
        {
            get { return mOffsets; }
            set
            {
                if (value != mOffsets)
                {
                    mOffsets = value;
                    if (value)
                    {
                        mAllData = false;
                    }
                }
            }
        }

        [Browsable(false)]
        public Member MemberToCopy
        { get { return mCopyMember; } }

        [Browsable(false)]
        public List<Member> Members
        { get { return mMembers; } }

        public override bool IsPropertyReadOnly(string propertyName)
        { 

            // Matching is by the literal property name, so renaming AllProperties would also lock
            // the master switch itself while it is on.
            if (mAllData && propertyName != "AllProperties")
            {
                return true;
            }
            return false; 

        }
    }
}
