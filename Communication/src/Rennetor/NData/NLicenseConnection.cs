namespace Rennetor.NData
{
    public class NLicenseConnection
    {
    }
}
