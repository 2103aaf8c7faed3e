/// <summary>
/// Three states; none is zero, so an unassigned field of this type reads none.
/// </summary>
public enum BackButtonState{
    none,
    trickDisplay,
    photoDisplay,
}
