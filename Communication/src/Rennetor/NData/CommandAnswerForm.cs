namespace Rennetor.NData
{
    public class CommandAnswerForm
    {
    }
}
