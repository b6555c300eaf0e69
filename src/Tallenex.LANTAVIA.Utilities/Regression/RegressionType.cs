/*
 * Names three curve shapes a regression fit can take.
 */
namespace Tallenex.LANTAVIA.Utilities.Regression
{
    public enum RegressionType
    {
        Linear,
        Logarithmic,
        Power
    };
}
