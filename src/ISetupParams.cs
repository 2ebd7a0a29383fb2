namespace Sherpa.BSTierInterface {
    /// <summary>
    /// Request parameters that the business tier hands to the data tier
    /// </summary>
    public interface ISetupParams {
    }
}
