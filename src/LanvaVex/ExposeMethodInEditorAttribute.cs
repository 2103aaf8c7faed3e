/*
 * Declares a data-free attribute allowed only on methods.
 */
namespace LanvaVex
{
    [System.AttributeUsage(System.AttributeTargets.Method)]
    public class ExposeMethodInEditorAttribute : System.Attribute { }
}
