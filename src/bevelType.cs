// Simple enum for recipes so they can specify what parts of their structure need bevels.

public enum bevelType
{
	/// <summary>
	/// Sizes come in smooth and bumpy pairs; none is 0, so an unset recipe gets no bevel.
	/// </summary>
	none,
	thinSmooth,
	thinBumpy,
	mediumSmooth,
	mediumBumpy,
	largeSmooth,
	largeBumpy
}
