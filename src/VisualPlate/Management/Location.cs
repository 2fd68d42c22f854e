/*
 * Immutable two-coordinate point that fulfils IPoint3D by reporting a constant zero Z.
 */
using IXRARIX.Core.Interfaces;
using System.Runtime.CompilerServices;

namespace IXRARIX.VisualPlate.Management;

public class Location : IPoint3D
{
	private readonly double _x;

	private readonly double _y;

	public double X => _x;

	public double Y => _y;

	/// <summary>
	/// Explicit implementation, so Z is visible only through an IPoint3D reference and is always
	/// 0.0.
	/// </summary>
	double IPoint3D.Z => 0.0;

	public Location(double x, double y)
	{
		_x = x;
		_y = y;
	}
}
