/*
 * Declares two outcome values, success and error, as one enum.
 */
namespace Renrazo.Utilities
{
    public enum OutcomeEvents
    {
        /// <summary>
        /// With no explicit values, success is 0 and error is 1.
        /// </summary>
        success,
        error
    }
}
