// Stand-in for the finite element solver of the IXRARIX FEA engine (stiffness assembly, the
// solution, element force and stress recovery), which is outside code that no served package
// provides. It computes from the model and loads it is given, but it does not solve the elastic
// structure: it takes the structure as one rigid body on its springs and supports, so that the
// applied loads of each load case (nodal loads, plate pressures lumped to the corners by
// tributary area, member loads and self weight) are shared among the supports and springs by
// their stiffness and the reactions balance them, forces and moments about the origin alike.
// A load on a node fixed by a nodal support that no element uses goes straight into that support.
// The springs' nodes move with that rigid body. What it does not compute - the other
// displacements, plate forces and stresses, member forces and stresses - it reports as zero.
using System;
using System.Collections.Generic;
using System.Linq;
using IXRARIX.Core.Engineering;
using IXRARIX.Core.Engineering.Plate;
using IXRARIX.Core.Engineering.Results;
using IXRARIX.Core.Geometry;
using IXRARIX.Core.Interfaces;
using IXRARIX.Core.Utility;
using IXRARIX.FEA.Load;
using IXRARIX.FEA.Model;
using IXRARIX.FEA.Results;
using IXRARIX.FEA.Results.Engine;

namespace IXRARIX.FEA.Engine
{
    public class AnalysisEngine
    {
        /// <summary>
        /// The stiffness an infinitely stiff spring or a fixed support takes.
        /// </summary>
        public double InfiniteK => 1e12;

        // One support axis: a unit reaction along (or about) it gives the six-component action G
        // (force, then moment about the origin) on the structure; K is its stiffness.
        private sealed class Axis
        {
            public double[] G;
            public double K;
            public Spring Spring;
        }

        /// <summary>
        /// Self weight lumped at a point.
        /// </summary>
        private sealed class LumpedWeight
        {
            public IPoint3D At;
            public double Weight;
        }

        //--------------------------------------------------------------------------
        internal IReadOnlyList<ResultCase> Analyse(StructuralModel model, IReadOnlyList<StaticLoadCase> loadCases, AnalysisCriteria criteria, TaskProgress progress, Action checkCancel)
        {
            progress.ReportProgress("Analysing", 0.0);
            var used = new HashSet<Node>(model.Plates.SelectMany(p => p.Nodes)
                .Concat(model.Members.SelectMany(m => new[] { m.Node1, m.Node2 }))
                .Concat(model.Springs.Select(s => s.Node)));

            var axes = new List<Axis>();
            foreach (var spring in model.Springs)
            {
                var d = new[] { spring.Direction.X, spring.Direction.Y, spring.Direction.Z };
                axes.Add(new Axis { G = spring.Type == DOFType.Translation ? Resultant(spring.Node, d, null) : Resultant(spring.Node, null, d), K = spring.InfinitelyStiff ? InfiniteK : spring.Stiffness, Spring = spring });
            }
            foreach (var node in model.Nodes.Where(n => n.Support == SupportDOFs.Fixed && used.Contains(n)))
            {
                for (int i = 0; i < 6; i++)
                {
                    var d = new double[3];
                    d[i % 3] = 1.0;
                    axes.Add(new Axis { G = i < 3 ? Resultant(node, d, null) : Resultant(node, null, d), K = InfiniteK });
                }
            }
            var stiffness = new double[6, 6];
            foreach (var axis in axes)
                for (int i = 0; i < 6; i++)
                    for (int j = 0; j < 6; j++)
                        stiffness[i, j] += axis.K * axis.G[i] * axis.G[j];

            // self weight of every plate (lumped to its corners) and member (half at each end)
            var weights = new List<LumpedWeight>();
            foreach (var plate in model.Plates)
            {
                AnalysisPlate.CalculateTributaryAreas(plate.Nodes, out double[] tributary, plate.ProductID);
                for (int i = 0; i < tributary.Length; i++)
                    weights.Add(new LumpedWeight { At = plate.Nodes[i], Weight = tributary[i] * plate.Thickness * plate.Material.Gamma });
            }
            foreach (var member in model.Members)
            {
                double half = 0.5 * member.Shape.Area * member.Material.Gamma * member.Node1.DistanceTo(member.Node2);
                weights.Add(new LumpedWeight { At = member.Node1, Weight = half });
                weights.Add(new LumpedWeight { At = member.Node2, Weight = half });
            }
            double totalWeight = weights.Sum(w => w.Weight);
            var weightCentre = totalWeight > 0.0
                ? new ImmutablePoint3D(weights.Sum(w => w.Weight * w.At.X) / totalWeight, weights.Sum(w => w.Weight * w.At.Y) / totalWeight, weights.Sum(w => w.Weight * w.At.Z) / totalWeight)
                : ImmutablePoint3D.Origin;

            var plateCores = new Dictionary<int, ImmutablePlateResult>();
            var zeroLocation = new PlateResultLocation(new double[2], new double[5], new double[3, 3], new double[3, 3], 0.0);
            foreach (int corners in new[] { 3, 4 })
                plateCores[corners] = new ImmutablePlateResult(Enumerable.Repeat<IPlateResultLocation>(zeroLocation, corners).ToList(), zeroLocation);
            int stations = Math.Max(2, criteria.MemberResultLocations);
            var zeroMemberValues = new double[stations, ImmutableMemberResult.Columns];

            var results = new List<ResultCase>();
            for (int c = 0; c < loadCases.Count; c++)
            {
                checkCancel();
                var loadCase = loadCases[c];
                progress.ReportProgress($"Analysing load case {c + 1} of {loadCases.Count}", c / (double)loadCases.Count);

                var applied = new double[6];
                var reaction = new double[6];
                var shared = new double[6];

                foreach (var load in loadCase.NodalLoads)
                {
                    var v = Unit(load.Direction.Index() % 3, load.Magnitude);
                    bool moment = DegreesOfFreedom.IsRotation(load.Direction);
                    Add(applied, reaction, shared, load.Node, moment ? null : v, moment ? v : null, load.Node.Support == SupportDOFs.Fixed && !used.Contains(load.Node));
                }
                foreach (var load in loadCase.PlateLoads)
                {
                    AnalysisPlate.CalculateTributaryAreas(load.Plate.Nodes, out double[] tributary, load.Plate.ProductID);
                    for (int i = 0; i < tributary.Length; i++)
                        Add(applied, reaction, shared, load.Plate.Nodes[i], Unit(load.Direction.Index(), tributary[i] * load.CornerPressures[i]), null, false);
                }
                foreach (var load in loadCase.MemberLoads)
                {
                    AddMemberLoad(load, (at, force, moment, direct) => Add(applied, reaction, shared, at, force, moment, direct));
                }
                if (loadCase.Gravity.Any(g => g != 0.0))
                {
                    foreach (var lumped in weights)
                        Add(applied, reaction, shared, lumped.At, loadCase.Gravity.Select(g => g * lumped.Weight).ToArray(), null, false);
                }

                var displacement = Solve(stiffness, shared);
                var springResults = new List<SpringResult>();
                foreach (var axis in axes)
                {
                    double force = -axis.K * Enumerable.Range(0, 6).Sum(i => axis.G[i] * displacement[i]);
                    for (int i = 0; i < 6; i++)
                        reaction[i] += force * axis.G[i];
                    if (axis.Spring != null)
                    {
                        // the spring's node moves with the body: u + θ × r, and turns by θ
                        var turn = new[] { displacement[3], displacement[4], displacement[5] };
                        var move = Cross(turn, new[] { axis.Spring.Node.X, axis.Spring.Node.Y, axis.Spring.Node.Z });
                        var nodeMotion = Enumerable.Range(0, 6).Select(i => i < 3 ? displacement[i] + move[i] : displacement[i]).ToArray();
                        springResults.Add(new SpringResult(axis.Spring, new ImmutableSpringResult(force, nodeMotion)));
                    }
                }

                var memberResults = model.Members.Select(m => new MemberResult(m, false, new ImmutableMemberResult(m.ProductID, loadCase.Name, new ImmutableLine(m.Node1, m.Node2),
                    Enumerable.Range(0, stations).Select(k => k * m.Node1.DistanceTo(m.Node2) / (stations - 1)).ToArray(), zeroMemberValues))).ToList();
                var plateResults = model.Plates.Select(p => new PlateResult(p, plateCores[p.Nodes.Count])).ToList();
                var g = loadCase.Gravity;
                results.Add(new LinearStaticResultCase(loadCase, springResults, memberResults, plateResults, new StaticsCheck(applied, reaction),
                    new ImmutableVector(g[0] * totalWeight, g[1] * totalWeight, g[2] * totalWeight), weightCentre));
            }
            progress.ReportProgress("Analysis done", 1.0);
            return results;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// Adds the resultant of a force and moment at a point to the applied load, and to the
        /// reaction (direct, on a fixed node outside the body) or to the load the body shares.
        /// </summary>
        private static void Add(double[] applied, double[] reaction, double[] shared, IPoint3D at, double[] force, double[] moment, bool direct)
        {
            var action = Resultant(at, force, moment);
            for (int i = 0; i < 6; i++)
            {
                applied[i] += action[i];
                if (direct)
                    reaction[i] -= action[i];
                else
                    shared[i] += action[i];
            }
        }

        /// <summary>
        /// The resultant force and moment about the origin of a member load.
        /// </summary>
        private static void AddMemberLoad(MemberLoad load, Action<IPoint3D, double[], double[], bool> add)
        {
            if (load.Type == MemberLoadType.MEMBER_TEMPERATURE_CHANGE || load.Type == MemberLoadType.MEMBER_TEMPERATURE_GRADIENT)
                return;
            var member = load.Member;
            double length = member.Node1.DistanceTo(member.Node2);
            var axes = new double[3, 3];
            Member.MemberTransformationMatrix(member.Node1, member.Node2, member.Theta, axes);
            var e = new[] { axes[0, 0], axes[0, 1], axes[0, 2] };
            int a = load.Direction.Index() % 3;
            var v = load.IsLocal ? new[] { axes[a, 0], axes[a, 1], axes[a, 2] } : Unit(a, 1.0);
            bool moment = DegreesOfFreedom.IsRotation(load.Direction);

            if (load.Type == MemberLoadType.MEMBER_CONCENTRATED)
            {
                add(At(member.Node1, e, load.StartOffset), moment ? null : Scaled(v, load.StartMagnitude), moment ? Scaled(v, load.StartMagnitude) : null, false);
                return;
            }
            double w1 = load.StartMagnitude;
            double w2 = load.Type == MemberLoadType.MEMBER_UNIFORM ? w1 : load.EndMagnitude;
            if (load.IsProjected && !moment)
            {
                double sin = Math.Sqrt(Cross(e, v).Sum(x => x * x));
                w1 *= sin;
                w2 *= sin;
            }
            double s1 = load.StartOffset, s2 = load.EndOffset;
            double total = (s2 - s1) * (w1 + w2) / 2.0;
            // the integral of w(s)·s over the loaded part, s from Node1
            double first = (s2 - s1) / 6.0 * (w1 * (2.0 * s1 + s2) + w2 * (s1 + 2.0 * s2));
            if (moment)
            {
                add(member.Node1, null, Scaled(v, total), false);
                return;
            }
            // total·v at Node1, plus the couple (e × v)·first that moves it to its centre
            add(member.Node1, Scaled(v, total), Cross(e, v).Select(x => x * first).ToArray(), false);
        }

        /// <summary>
        /// The point at s along the member from node1 in the direction e.
        /// </summary>
        private static IPoint3D At(IPoint3D node1, double[] e, double s) => new Point3D(node1.X + s * e[0], node1.Y + s * e[1], node1.Z + s * e[2]);

        private static double[] Scaled(double[] v, double f) => v.Select(x => x * f).ToArray();

        //--------------------------------------------------------------------------
        /// <summary>
        /// A force (or null) at a point and a moment (or null), as force and moment about the
        /// origin.
        /// </summary>
        private static double[] Resultant(IPoint3D at, double[] force, double[] moment)
        {
            var action = new double[6];
            if (force != null)
            {
                var m = Cross(new[] { at.X, at.Y, at.Z }, force);
                for (int i = 0; i < 3; i++)
                {
                    action[i] = force[i];
                    action[i + 3] = m[i];
                }
            }
            if (moment != null)
            {
                for (int i = 0; i < 3; i++)
                    action[i + 3] += moment[i];
            }
            return action;
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// The rigid-body motion under the shared loads: solves K·u = b, K being the sum of
        /// k·G·Gᵀ over the support axes. Motions no support resists are left at zero, so the load
        /// along them stays unbalanced and shows in the statics check.
        /// </summary>
        private static double[] Solve(double[,] k, double[] b)
        {
            var scale = new double[6];
            for (int i = 0; i < 6; i++)
                scale[i] = k[i, i] > 0.0 ? Math.Sqrt(k[i, i]) : 1.0;
            var a = new double[6, 7];
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                    a[i, j] = k[i, j] / (scale[i] * scale[j]);
                a[i, 6] = b[i] / scale[i];
            }
            var pivoted = new bool[6];
            for (int step = 0; step < 6; step++)
            {
                int p = -1;
                for (int i = 0; i < 6; i++)
                    if (!pivoted[i] && (p < 0 || a[i, i] > a[p, p]))
                        p = i;
                if (a[p, p] <= 1e-10)
                    break;
                pivoted[p] = true;
                double pivot = a[p, p];
                for (int j = 0; j < 7; j++)
                    a[p, j] /= pivot;
                for (int r = 0; r < 6; r++)
                {
                    double f = a[r, p];
                    if (r != p && f != 0.0)
                        for (int j = 0; j < 7; j++)
                            a[r, j] -= f * a[p, j];
                }
            }
            var u = new double[6];
            for (int i = 0; i < 6; i++)
                u[i] = pivoted[i] ? a[i, 6] / scale[i] : 0.0;
            return u;
        }

        private static double[] Unit(int axis, double magnitude)
        {
            var v = new double[3];
            v[axis] = magnitude;
            return v;
        }

        private static double[] Cross(double[] a, double[] b) =>
            new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
    }
}
