 
/*
 * Declares a two-value enumeration whose members are Slice and Gated.
 */
namespace SliceTrackBar
{
	public enum SliceMode { Slice, Gated }
}
