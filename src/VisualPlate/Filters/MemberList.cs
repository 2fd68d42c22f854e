/*
 * Builds an ordered run of connected members, either from one given member or from the currently
 * selected line stiffeners. A parallel list records whether each member is traversed from Node2 to
 * Node1. The default constructor wraps each selected member in an RMember, asks
 * ChainUtilities.GetOpenChain for an open chain, and copies the result into the two lists, which
 * stay the same length. Name, Node1, Node2, Length and IsReversed read those lists, and
 * HasConsistentLocalAxes checks that every member shares the first member's local axes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.VisualPlate.Data.Structure;
using IXRARIX.VisualPlate.Management;
using IXRARIX.Core.Utility;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;

namespace IXRARIX.VisualPlate.Filters
{
    public class MemberList
    {
        /// <summary>
        /// Presents a member as a directed line for chain building; when reversed, its line runs
        /// from Node2 to Node1, and W is always 0.
        /// </summary>
        private class RMember : ILine3D
        {
            public Member Member { get { return mMember; } }
            public bool Reversed { get { return mReversed; } }

            public RMember(Member m, bool reversed)
            {
                mMember = m;
                mReversed = reversed;
                mLine = reversed ? new ImmutableLine(m.Node2, m.Node1) : new ImmutableLine(m.Node1, m.Node2);
            }

            public IPoint3D StartPoint { get { return mLine.StartPoint; } }
            public IPoint3D EndPoint { get { return mLine.EndPoint; } }

            public double X { get { return mLine.X; } }
            public double Y { get { return mLine.Y; } }
            public double Z { get { return mLine.Z; } }
            public double W { get { return 0; } }
            public double Length { get { return mLine.Length; } }

            private readonly Member mMember;
            private readonly bool mReversed;
            private ImmutableLine mLine;
        }

        public MemberList(Member m)
        {
            memberList = new List<Member>();
            isReversed = new List<bool>();
            memberList.Add(m);
            isReversed.Add(false);
        }

        public MemberList()
        {
            memberList = new List<Member>();
            isReversed = new List<bool>();

            var selected = VP.Controller.Project.LineStiffeners.Where(m => m.IsSelected).ToList();

            if (selected.Any())
            {
                // With up to seven selected members, every orientation combination is tried; with
                // more, each member keeps its stored direction. For example, 3 members give 2×2×2
                // = 8 candidate sets in the reversed search.
                var chain = selected.Count > 7 ? GetChain(selected) : GetReversedChain(selected);

                // When no chain is returned, the list falls back to the first selected member
                // alone, unreversed; an empty selection leaves both lists empty.
                if (chain != null)
                {
                    foreach (var c in chain)
                    {
                        memberList.Add(c.Member);
                        isReversed.Add(c.Reversed);
                    }
                }
                else
                {
                    memberList.Add(selected[0]);
                    isReversed.Add(false);
                }
            }
        }


        private static IEnumerable<RMember> GetChain(IEnumerable<Member> selected)
        {
            return ChainUtilities.GetOpenChain(selected.Select(c => new RMember(c, false)));
        }

        private static IEnumerable<RMember> GetReversedChain(IEnumerable<Member> selected)
        {
            // Each member yields a two-item sequence of both orientations, and the Cartesian
            // product of these gives every combination. The first combination that forms a chain
            // is kept, or null is returned if none does.
            var chains = selected.Select(member => new RMember[] { new RMember(member, false), new RMember(member, true) }.Enumerate());
            var products = chains.CartesianProduct();
            var chainList = products.Select(members => ChainUtilities.GetOpenChain(members));
            return chainList.FirstOrDefault(chain => chain != null);
        }
        

        public IReadOnlyList<Member> Members { get { return memberList; } }

        /// <summary>
        /// For members named A, B and C this gives "A...C".
        /// </summary>
        public string Name
        {
            get
            {
                if (Members.Count == 0)
                    return "";
                if (Members.Count == 1)
                    return Members.First().Name;
                else
                    return Members.First().Name + "..." + Members.Last().Name;
            }
        }

        public Node Node1 
        { 
            get 
            {
                // The start node follows the first member's reversal flag; an empty list gives
                // null here, as it does in Node2.
                var m = memberList.FirstOrDefault();
                if (m == null)
                    return null;
                return isReversed.First() ? m.Node2 : m.Node1;
            } 
        }

        public Node Node2
        {
            get
            {
                var m = memberList.LastOrDefault();
                if (m == null)
                    return null;
                return isReversed.Last() ? m.Node1 : m.Node2;
            }
        }

        public double Length { get { return memberList.Sum(m => m.Length); } }


        /// <summary>
        /// Returns whether or not the call to GetChain() or GetReversedChain() determined that the given member was reversed.
        /// </summary>
        public bool IsReversed(Member m)
        {
            // Matches by name rather than by reference, takes the first match, and returns false
            // for a member that is not in the list.
            var i = memberList.FindIndex(mm => mm.Name == m.Name);
            return (i >= 0 && i < isReversed.Count) ? isReversed[i] : false;
        }


        public bool HasConsistentLocalAxes
        {
            get
            {
                if (memberList.Count <= 1)
                    return true;

                for (var i = 1; i < memberList.Count; i++)
                {
                    // The dot product must equal 1, so an axis pointing the opposite way gives -1
                    // and fails; the reversal flags are not taken into account.
                    if (!DoubleUtility.Equals(memberList[0].LocalY.Dot(memberList[i].LocalY), 1)) // parallel
                        return false;
                    if (!DoubleUtility.Equals(memberList[0].LocalZ.Dot(memberList[i].LocalZ), 1)) // parallel
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Kept index-aligned with isReversed; the constructors always add to both lists together.
        /// </summary>
        private List<Member> memberList;
        private List<bool> isReversed;
    }

}
