/*
 * Enumerations for GameAnalytics: error severity, gender, progression status and resource flow
 * start at 1, while both platform enums start at 0, with GAPlatform reserving 0 for None.
 */
namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity
    {
        Debug = 1,
        Info,
        Warning,
        Error,
        Critical
    };

    public enum GAGender
    {
        Male = 1,
        Female
    };

    public enum GAPlatform
    {
        None = 0,
        iOS = 1,
        Android = 2
    };

    public enum GAPlatformSignUp
    {
        iOS = 0,
        Android = 1
    };

    public enum GAProgressionStatus
    {
        Start = 1,
        Complete,
        Fail
    };

    public enum GAResourceFlowType
    {
        Source = 1,
        Sink
    };
}
