/*
 * Models a monic polynomial and finds its roots. The constructor divides every coefficient by the
 * leading one. GetAllRoot and GetRealRoot repeatedly fit a quadratic factor x^2 + p x + q with
 * CalculateParam, and deflate a working copy with Transform. They then solve each stored
 * quadratic, plus one linear factor for odd degree, with the quadratic formula. GetResult and
 * DGetResult evaluate the polynomial and its derivative, which FindRoot uses for Newton iteration
 * from a caller's guess.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.GraphicsDesigner.Algorithm
{
    /// <summary>
    /// 多项式类
    /// 此类对象可将多项式看作一个数组且可取得该多项式的根
    /// </summary>
    public class NPoly
    {
        /// <summary>
        /// Coefficients after the leading one, already divided by it, in descending powers. The
        /// leading 1 is implicit, so Length equals the degree. Null when construction was rejected.
        /// </summary>
        private readonly double[] _poly;

        /// <summary>
        /// Expects coefficients in descending powers, leading first. For v = {2, -6, 4} the stored
        /// array is {-3, 2}, i.e. x^2 - 3x + 2.
        /// </summary>
        public NPoly(IList<double> v)
        {
            // Fewer than two values give no variable term, and a zero leading coefficient cannot
            // be divided by, so both leave the polynomial unset.
            if (v == null || v.Count < 2 || Math.Abs(v[0] - 0) < Double.Epsilon)
            {
                this._poly = null;
                return;
            }
            this._poly = new double[v.Count - 1];
            for (int i = 0; i < this._poly.Length; i++)
            {
                this._poly[i] = v[i + 1] / v[0];
            }
        }

        /// <summary>
        /// Divides the first n entries of op by x^2 + vAngle x + v through synthetic division and
        /// overwrites them with the quotient. It then writes the factor's two coefficients into
        /// op[n] and op[n + 1], so op needs at least n + 2 entries.
        /// </summary>
        private void Transform(double[] op, double vAngle, double v, int n)
        {
            double prev2 = 0;
            // prev1 starts at 1 for the implicit leading coefficient, and prev2 starts at 0 for
            // the term before it.
            double prev1 = 1;
            for (int i = 0; i < n; i++)
            {
                op[i] -= vAngle * prev1 + v * prev2;
                prev2 = prev1;
                prev1 = op[i];
            }
            op[n] = vAngle;
            op[n + 1] = v;
        }

        /// <summary>
        /// One Bairstow-style correction of p and q. It runs two synthetic-division recurrences
        /// over the first n entries of _poly, the second over the output of the first. It then adds
        /// the solution of a 2×2 system to p and q through the ref parameters.
        /// </summary>
        private void CalculateParam(ref double aP, ref double aQ, int n)
        {
            double op_n_1 = 0, op_n = 0, op_n_ = 1, op_p_1 = 0, op_p_ = 1, op_q_ = 0;
            int i = 0;
            double det = 0;
            for (i = 0; i < n; i++)
            {
                // First recurrence: b_i = a_i - p·b(i-1) - q·b(i-2). After the loop, op_n and
                // op_n_1 hold its last two values.
                op_n = this._poly[i] - aP * op_n_ - aQ * op_n_1;
                op_n_1 = op_n_;
                op_n_ = op_n;

                if (i == n - 1)
                {
                    continue;
                }
                // Second recurrence on the b values. Since it skips the final step and does not
                // shift on the step before, op_q_, op_p_ and op_p_1 end as its values at n-2, n-3
                // and n-4.
                op_q_ = op_n - aP * op_p_ - aQ * op_p_1;
                if (i == n - 2)
                {
                    continue;
                }
                op_p_1 = op_p_;
                op_p_ = op_q_;
            }

            det = op_p_ * op_p_ - op_p_1 * (op_q_ - op_n_1);
            aP += (op_n_1 * op_p_ - op_n * op_p_1) / det;
            aQ += (op_n * op_p_ - op_n_1 * (op_q_ - op_n_1)) / det;
        }
        /// <summary>
        /// 求全部根(包括虚根)
        /// </summary>
        /// <param name="eps">精度(默认为1e-6)</param>
        /// <returns>一个2行N列的矩阵，第一行为各根的实部，第二行为各根的虚部</returns>
        public double[,] GetAllRoot(double eps = 1e-6)
        {
            // No polynomial was accepted, so there are no roots to report.
            if (this._poly == null) return null;
            int n = this._poly.Length;
            if (n < 1) return null;
            // op为f(x)的所有系数(参数)
            double[] op = new double[n];

            // p1 and q1 start at eps, unlike p and q at 0, so the convergence loop below runs at
            // least once.
            double p = 0, q = 0, p1 = eps, q1 = eps;
            int k = 0;
            double[,] roots = new double[2, n];
            int i = 0, m = 0;
            double param1 = 0, param2 = 0, param = 0;
            for (i = 0; i < n; i++)
            {
                op[i] = this._poly[i];
            }
            // Each pass lowers the degree k by two, until a quadratic or linear part is left at
            // the front of op. For n = 4, one pass deflates op[0..1] and stores the found p, q in
            // op[2] and op[3].
            for (k = n; k > 2; k -= 2)
            {
                p = 0;
                q = 0;
                p1 = eps;
                q1 = eps;
                // Stops as soon as either p or q changes by less than eps between two updates.
                while (Math.Abs(p1 - p) >= eps && Math.Abs(q1 - q) >= eps)
                {
                    p1 = p;
                    q1 = q;
                    this.CalculateParam(ref p, ref q, k);
                }
                // 计算出根后就对该多项式降次并循环该步骤来去掉全部的根
                this.Transform(op, p, q, k - 2);
            }
            // With even n, op ends as n/2 pairs (p, q). Each pair is a factor x^2 + p x + q whose
            // roots fill two adjacent columns.
            if (n % 2 == 0)
            {
                m = n / 2;
                for (i = 0; i < m; i++)
                {
                    param1 = op[2 * i];
                    param2 = op[2 * i + 1];
                    // Discriminant p^2 - 4q. For the pair (-3, 2) it is 1, giving real roots 2 and
                    // 1.
                    param = param1 * param1 - param2 * 4;
                    if (param >= 0)
                    {
                        param = Math.Sqrt(param);
                        roots[1, 2 * i] = roots[1, 2 * i + 1] = 0; // 无虚部
                        roots[0, 2 * i] = (-param1 + param) / 2;
                        roots[0, 2 * i + 1] = (-param1 - param) / 2;
                    }
                    else
                    {
                        // A negative discriminant gives a conjugate pair with real part -p/2 and
                        // imaginary parts ±sqrt(-disc)/2.
                        roots[0, 2 * i] = roots[0, 2 * i + 1] = -param1 / 2;
                        param = Math.Sqrt(-param) / 2;
                        roots[1, 2 * i] = param;
                        roots[1, 2 * i + 1] = -param;
                    }
                }
            }
            else
            {
                // With odd n, op[0] is the constant of the leftover linear factor x + op[0], and
                // the pairs follow at odd offsets. For n = 3 the pair is op[1] and op[2].
                m = n / 2;
                roots[0, 0] = -op[0];
                for (i = 1; i <= m; i++)
                {
                    param1 = op[2 * i - 1];
                    param2 = op[2 * i];
                    param = param1 * param1 - param2 * 4;
                    if (param >= 0)
                    {
                        param = Math.Sqrt(param);
                        roots[1, 2 * i - 1] = roots[1, 2 * i] = 0;
                        roots[0, 2 * i - 1] = (-param1 + param) / 2;
                        roots[0, 2 * i] = (-param1 - param) / 2;
                    }
                    else
                    {
                        roots[0, 2 * i - 1] = roots[0, 2 * i] = -param1 / 2;
                        param = Math.Sqrt(-param) / 2;
                        roots[1, 2 * i - 1] = param;
                        roots[1, 2 * i] = -param;
                    }
                }
            }
            return roots;
        }

        /// <summary>
        /// 求实数根
        /// </summary>
        /// <param name="eps">精度(默认为1e-6)</param>
        /// <returns></returns>
        public List<double> GetRealRoot(double eps = 1e-6) 
        {
            if (this._poly == null) return null;
            int n = this._poly.Length;
            if (n < 1) return null;
            // op为f(x)的所有系数(参数)
            double[] op = new double[n];
            for (int i = 0; i < n; i++)
            {
                op[i] = this._poly[i];
            }
            // Same deflation as in GetAllRoot, so op ends in the same layout.
            for (int k = n; k > 2; k -= 2)
            {
                double p = 0;
                double q = 0;
                double p1 = eps;
                double q1 = eps;
                while (Math.Abs(p1 - p) >= eps && Math.Abs(q1 - q) >= eps)
                {
                    p1 = p;
                    q1 = q;
                    this.CalculateParam(ref p, ref q, k);
                }
                // 计算出根后就对该多项式降次并循环该步骤来去掉全部的根
                this.Transform(op, p, q, k - 2);
            }
            // Only factors with a non-negative discriminant contribute, so the list can hold fewer
            // than n values, and a repeated root appears twice.
            List<double> list = new List<double>();
            int m = 0;
            double param1 = 0, param2 = 0, param = 0;
            if (n % 2 == 0)
            {
                m = n / 2;
                for (int i = 0; i < m; i++)
                {
                    param1 = op[2 * i];
                    param2 = op[2 * i + 1];
                    param = param1 * param1 - param2 * 4;
                    if (param >= 0)
                    {
                        param = Math.Sqrt(Math.Abs(param));
                        list.Add((-param1 + param) / 2);
                        list.Add((-param1 - param) / 2);
                    }
                }
            }
            else
            {
                m = n / 2;
                // For odd n, the linear factor yields one real root.
                list.Add(-op[0]);
                for (int i = 1; i <= m; i++)
                {
                    param1 = op[2 * i - 1];
                    param2 = op[2 * i];
                    param = param1 * param1 - param2 * 4;
                    if (param >= 0)
                    {
                        param = Math.Sqrt(Math.Abs(param));
                        list.Add((-param1 + param) / 2);
                        list.Add((-param1 - param) / 2);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 函数f(x)的值
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public double GetResult(double x)
        {
            Double x2 = x;
            if (this._poly == null)
            {
                return Double.NaN;
            }
            // Term for the implicit leading coefficient, x^n.
            double result = Math.Pow(x2, this._poly.Length);

            // Entry i multiplies x^(n-i-1). For x^2 - 3x + 2 at x = 3 the sum is 9 + (-3·3) + 2·1
            // = 2.
            return result + this._poly.Select<Double, Double>((t, i) => t * Math.Pow(x2, this._poly.Length - i - 1)).Sum();
        }

        // 求出微分多项式函数值
        private double DGetResult(double x)
        {
            if (this._poly == null) return Double.NaN;
            int n = this._poly.Length;

            // Derivative of the implicit leading term x^n.
            Double result = n * Math.Pow(x, n - 1);
            // The last entry is the constant, whose derivative is zero, so the loop stops before
            // it.
            for (int i = 0; i < n - 1; i++)
            {
                result += this._poly[i] * (n - i - 1) * Math.Pow(x, n - i - 2);
            }
            return result;
        }

        /// <summary>
        /// 牛顿迭代法求根返回一个根
        /// </summary>
        /// <param name="x">解（迭代初值, 相当于猜测解）</param>
        /// <param name="eps">精度（默认为1e-6）</param>
        /// <returns></returns>
        public Double FindRoot(Double x, Double eps = 1e-6)
        {
            Double fx = this.GetResult(x);
            // A guess with |f(x)| <= eps is returned unchanged.
            if (Math.Abs(fx) <= eps)
            {
                return x;
            }
            return Nstw(x, fx, eps);
        }

        /// <summary>
        /// Takes the Newton step x - f(x)/f'(x) and recurses with the new point and its value until
        /// |f| &lt;= eps, adding one call frame per step. For x^2 - 3x + 2 from x = 3, f = 2 and f'
        /// = 3, so the next x is about 2.333.
        /// </summary>
        private Double Nstw(Double x, Double fx, Double eps)
        {
            Double temp = x - fx / this.DGetResult(x);
            fx = this.GetResult(temp);
            if (Math.Abs(fx) <= eps)
            {
                return temp;
            }

            return Nstw(temp, fx, eps);
        }
    }
}
