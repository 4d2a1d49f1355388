// Stand-in for the UniRx.Triggers namespace (imported by the app's scripts, nothing used from it),
// written for this project.
namespace UniRx.Triggers
{
    internal static class TriggersNamespace
    {
    }
}
