/// <summary>
/// Eight crash kinds; none is zero, so an unassigned field of this type reads none.
/// </summary>
public enum CrashType {
    none,
    frontwheel,
    backwheel,
    handlebars,
    frame,
    feet,
    general,
    head,
}
