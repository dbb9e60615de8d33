namespace Rennetor.NData
{
    public class NQuestionDialog
    {
    }
}
