using CommonWorkFlow.UIBase;

/// <summary>
/// The guide mask panel; its name is the panel's name and prefab, and CircleGuidanceController
/// drives it.
/// </summary>
public class GuidanceMaskUI : BaseView
{
}
