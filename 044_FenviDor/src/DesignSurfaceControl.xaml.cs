using System;
using ICSharpCode.WpfDesign.Designer;

/// <summary>
/// Holds a design surface prepared for hosting.
/// </summary>
internal class DesignSurfaceHost
{
	/// <summary>
	/// Creates a new DesignSurfaceHost instance.
	/// </summary>
	public DesignSurfaceHost(DesignSurface a)
	{
		// Fails before touching ZoomControl, so a null surface gives an argument error instead of
		// a null reference; the reported name differs from the parameter name.
		if (a == null)
			throw new ArgumentNullException("designSurface");
		a.ZoomControl.Focusable = false;
		// Dropping onto the canvas is disabled here, so a drop onto the surface is refused.
		a.AllowDrop = false;
		this.DesignSurface = a;
	}

	/// <summary>
	/// The design surface
	/// </summary>
	public DesignSurface DesignSurface
	{
		get
		{
			return designSurface;
		}
		private set
		{
			designSurface = value;
		}
	}

	/// <summary>
	/// The design surface
	/// </summary>
	private DesignSurface designSurface = null;
}
