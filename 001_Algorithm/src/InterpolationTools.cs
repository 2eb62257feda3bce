/*
 * Holds sample points in paras with matching outputs in values and answers getValue by
 * piecewise-linear interpolation, clamping to the first or last output outside the sampled range.
 * The sized constructor allocates both arrays, while setParas and setValues replace them; getValue
 * expects equal lengths and ascending paras.
 */
namespace Algorithm
{
    public class InterpolationTools
    {
        public double[] paras;

        public double[] values;

        public int length
        {
            get
            {
                return this.paras.Length;
            }
        }

        public InterpolationTools()
        {

        }

        public InterpolationTools(int n)
        {
            this.paras = new double[n];
            this.values = new double[n];
        }

        public void setParas(params double[] paras)
        {
            this.paras = paras;
        }

        public void setValues(params double[] values)
        {
            this.values = values;
        }
        /// <summary>
        /// 获得插值
        /// </summary>
        /// <param name="para"></param>
        /// <returns></returns>
        public double getValue(double para)
        {
            if (para <= this.paras[0])
            {
                return this.values[0];
            }
            else
            {
                int n = this.length - 1;
                if (para >= this.paras[n])
                {
                    return this.values[n];
                }
                for (int i = 0; i < n; i++)
                {
                    if (para > this.paras[i] && para <= this.paras[i + 1])
                    {
                        // Example: paras {0, 10} and values {100, 200} with para 2.5 give 100 +
                        // 100 * 2.5 / 10 = 125.
                        return this.values[i] + (this.values[i + 1] - this.values[i]) * (para - this.paras[i]) / (this.paras[i + 1] - this.paras[i]);
                    }
                }
                // Reached only when para is NaN or no interval matches.
                return 0;
            }
        }
    }
}
