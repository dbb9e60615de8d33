namespace Rennetor.ResultData
{
    /// <summary>
    /// A complex value of a result table.
    /// </summary>
    public class Complex
    {
        public Complex(double real, double imag)
        {
            Real = real;
            Imag = imag;
        }

        public double Real { get; }

        public double Imag { get; }
    }
}
