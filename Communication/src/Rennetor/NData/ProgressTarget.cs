namespace Rennetor.NData
{
    public enum ProgressTarget
    {
    }
}
