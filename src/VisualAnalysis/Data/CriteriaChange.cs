/*
 * Compares two VACriteria once, at construction, and keeps read-only results: the pipeline stage
 * to rerun from, and whether vertical direction, member location or connection design settings
 * differ. GetLevel starts at Model and moves to a later stage only while each earlier group of
 * settings compares equal.
 */
using IXRARIX.Core.Utility;

namespace IXRARIX.VisualAnalysis.Data
{
    /// <summary>
    /// Apply changes for a critiera change,
    /// </summary>
    public class CriteriaChange : Change
    {

        /// <summary>
        /// Ordered from the most rework to none; GetLevel only ever moves down this list.
        /// </summary>
        public enum PipelineLevel
        {
            Model, // rerun all
            Loads, // rerun load combinations and design
            Design, // rerun before design
            Nothing // nothing
        };

        public PipelineLevel Level
        {
            get { return level; }
        }

        public bool VerticalDirection
        {
            get { return verticalDirectionChanged; }
        }

        public bool MemberLocation { get { return memberLocationChanged; } }

        public bool ChangedConnections { get { return connectionsChanged; } }

        public CriteriaChange(VACriteria original, VACriteria template) : base(ChangeType.Criteria)
        {
            Debugging.AssertObject(original, "original sent to CriteriaChange");
            Debugging.AssertObject(template, "template sent to CriteriaChange");
            level = GetLevel(original, template);
            verticalDirectionChanged = (original.VerticalDirection != template.VerticalDirection);
            // A change in either beam-top placement at nodes or offset handling counts as a member
            // location change.
            memberLocationChanged = (original.BeamTopAtNodes != template.BeamTopAtNodes)
                  || (original.IgnoreOffsets != template.IgnoreOffsets);
            
            connectionsChanged = (original.EnableConnectionDesign != template.EnableConnectionDesign);
        }

        readonly PipelineLevel level;
        readonly bool verticalDirectionChanged;
        readonly bool memberLocationChanged;
        readonly bool connectionsChanged;
        /// <summary>
        /// return what level of the analytical pipeline to start from.
        /// </summary>
        /// <param name="a">Source 1</param>
        /// <param name="b">Source 2</param>
        private static PipelineLevel GetLevel(VACriteria a, VACriteria b)
        {
            PipelineLevel PipelineLevelTemp = PipelineLevel.Model;

            if (a.ModelEqual(b))
            {
                PipelineLevelTemp = PipelineLevel.Loads;
                // Load and analysis settings share one stage, so a difference in either keeps the
                // level at Loads.
                if (a.LoadEqual(b) && a.AnalysisEqual(b))
                {
                    PipelineLevelTemp = PipelineLevel.Design;
                    // Example: model, load and analysis equal but design differs gives Design; all
                    // four equal gives Nothing.
                    if(a.DesignEqual(b))
                    {
                        PipelineLevelTemp = PipelineLevel.Nothing;
                    }
                   
                }
            }
            return PipelineLevelTemp;
        }
    }

}
