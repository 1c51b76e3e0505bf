using CommonWorkFlow.UIBase;

/// <summary>
/// The EU consent panel opened by GameController.OpenEUAgreePanel.
/// </summary>
public class EUAgreement : BaseView
{
}
