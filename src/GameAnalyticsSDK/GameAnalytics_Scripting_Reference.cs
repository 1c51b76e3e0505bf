/*
 * Enums for the GameAnalytics SDK: error severity, progression status, resource flow direction and
 * gender; each has Undefined as its zero value.
 */
namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity
    {
        Undefined,
        Debug,
        Info,
        Warning,
        Error,
        Critical
    };

    public enum GAProgressionStatus
    {
        Undefined,
        Start,
        Complete,
        Fail
    };

    public enum GAResourceFlowType
    {
        Undefined,
        Source,
        Sink
    };

    public enum GAGender
    {
        Undefined = 0,
        male = 1,
        female = 2
    };
}
