/*
 * The three ways session times can be set: twenty-four hour, contract setup or custom.
 */
namespace TORLAFEN.Chart.Details
{
    public enum SessionTimeType
    {
        TwentyFourHour,
        ContractSetup,
        Custom
    }
}
