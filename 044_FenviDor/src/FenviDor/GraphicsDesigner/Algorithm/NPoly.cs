/*
 * Finds the roots of a real polynomial whose coefficients are given highest degree first, after
 * scaling them so the leading coefficient is 1. GetAllRoot and GetRealRoot repeatedly refine a
 * quadratic factor with ImproveFactor and divide it out of a working copy with DivideByFactor.
 * That leaves a chain of quadratics, plus one linear factor when the degree is odd, each solved
 * with the quadratic formula. GetResult and GetDerivative evaluate the scaled polynomial and its
 * slope, which FindRoot uses for Newton iteration from a caller's starting point. Every public
 * method returns null or NaN when the constructor rejected its input.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.GraphicsDesigner.Algorithm
{
    public class NPoly
    {
        /// <summary>
        /// 多项式因子序列，已将首项约化为1.即最高次项系数为1
        /// </summary>
        private readonly double[] coefficients;


        public NPoly(IList<double> v)
        {
            // A null list, fewer than two entries, or a zero leading coefficient leaves
            // coefficients null, which later makes the root methods return null and the evaluators
            // return NaN.
            if (v == null || v.Count < 2 || Math.Abs(v[0] - 0.0) < double.Epsilon)
            {
                this.coefficients = null;
            }
            else
            {
                this.coefficients = new double[v.Count - 1];

                for (int x = 0; x < this.coefficients.Length; x++)
                {
                    // Drops the implied leading 1, so the array length equals the degree; for
                    // example v = [2, -6, 4] becomes [-3, 2], meaning x^2 - 3x + 2.
                    this.coefficients[x] = (double)v[x + 1] / (double)v[0];
                }
            }
        }

        /// <summary>
        /// q*(x^2 + a*x + b)＋c*(x + d)+e=f(x)
        /// </summary>
        private void DivideByFactor(double[] a, double b, double c, int d)
        {
            // f holds the latest quotient coefficient and e the one before it, starting from the
            // monic leading 1.
            double e = 0.0, f = 1.0;

            for (int i = 0; i < d; i++)
            {
                // Synthetic division by x^2 + b*x + c overwrites a[0..d-1] in place with the
                // quotient's coefficients below its leading 1.
                a[i] -= b * f + c * e;
                e = f;
                f = a[i];
            }

            // The divided-out factor is parked right after the quotient, so the array ends up as a
            // sequence of quadratic (p, q) pairs.
            a[d] = b;
            a[d + 1] = c;
        }

        /// <summary>
        /// Performs one Bairstow step: it divides the first c entries of coefficients by x^2 + a*x
        /// + b twice, then applies a Newton correction to a and b.
        /// </summary>
        private void ImproveFactor(ref double a, ref double b, int c)
        {
            double d = 0.0, e = 1.0, f = 0.0, i = 0.0, k = 1.0, l = 0.0, m = 0.0;

            for (int n = 0; n < c; n++)
            {
                // First division: l and i end as the two remainder terms that the correction
                // drives to zero.
                l = this.coefficients[n] - a * k - b * i;
                i = k;
                k = l;

                if (n == c - 1)
                {
                    continue;
                }

                // Second division gives the partial derivatives of the remainder; it stops one
                // step early and stops shifting at c - 2.
                f = l - a * e - b * d;

                if (n != c - 2)
                {
                    d = e;
                    e = f;
                }
            }

            // Determinant of the 2x2 Jacobian used to solve for the corrections to a and b.
            m = e * e - d * (f - i);
            a = a + (i * e - l * d) / m;
            b = b + (l * e - i * (f - i)) / m;
        }

        /// <summary>
        /// 将多项式赋为一个因数，然后求出所有根
        /// </summary>
        public double[,] GetAllRoot(double eps = 0.000001)
        {
            int n = 0;

            double[] b = null;
            double[,] roots = null;
            int m = 0;

            double p = 0, q = 0;
            int k = 0, i = 0;
            double a = 0, ba = 0, c = 0, u = 0;

            double delta = 0;
            double ds = 0;

            if (this.coefficients != null)
            {
                n = this.coefficients.Length;
            }
            else
            {
                return null;
            }
            if (n < 1) return null;
            b = new double[n];

            for (i = 0; i < n; i++)
                b[i] = this.coefficients[i];
            // Each pass strips one quadratic, lowering the remaining degree by 2 until a quadratic
            // or linear part is left.
            for (k = n; k > 2; k -= 2)
            {
                ba = 0.0;
                c = 0.0;
                a = eps;
                u = eps;

                // Starting a at eps and ba at 0 forces at least one step; the loop ends as soon as
                // either coefficient changes by less than eps.
                while ((Math.Abs(a - ba) >= eps) && (Math.Abs(u - c) >= eps))
                {
                    a = ba;
                    u = c;
                    this.ImproveFactor(ref ba, ref c, k);
                }

                this.DivideByFactor(b, ba, c, k - 2);
            }

            // Row 0 holds real parts and row 1 imaginary parts, one column per root.
            roots = new double[2, n];
            m = n / 2;

            // With even degree the pairs start at b[0]; with odd degree b[0] is the constant of
            // the linear factor x + b[0] and the pairs start at b[1].
            if ((n & 1) == 0)
            {
                for (k = 0; k < m; k++)
                {
                    p = b[2 * k];
                    q = b[2 * k + 1];

                    // Example: p = -3, q = 2 gives delta = 1, ds = 1 and roots 2 and 1.
                    delta = p * p - q * 4.0;
                    ds = Math.Sqrt(Math.Abs(delta));

                    if (!(delta < 0.0))
                    {
                        roots[0, 2 * k] = (-p + ds) / 2.0;
                        roots[0, 2 * k + 1] = (-p - ds) / 2.0;
                    }
                    else
                    {
                        // Example: p = 2, q = 5 gives delta = -16, ds = 4 and the conjugate pair
                        // -1 + 2i, -1 - 2i.
                        roots[0, 2 * k] = -p / 2.0;
                        roots[1, 2 * k] = ds / 2.0;
                        roots[0, 2 * k + 1] = -p / 2.0;
                        roots[1, 2 * k + 1] = -ds / 2.0;
                    }
                }
            }
            else
            {
                roots[0, 0] = -b[0];
                for (k = 1; k <= m; k++)
                {
                    p = b[2 * k - 1];
                    q = b[2 * k];

                    delta = p * p - q * 4.0;
                    ds = Math.Sqrt(Math.Abs(delta));

                    if (!(delta < 0.0))
                    {
                        roots[0, 2 * k - 1] = (-p + ds) / 2.0;
                        roots[0, 2 * k] = (-p - ds) / 2.0;
                    }
                    else
                    {
                        roots[0, 2 * k - 1] = -p / 2.0;
                        roots[1, 2 * k - 1] = ds / 2.0;
                        roots[0, 2 * k] = -p / 2.0;
                        roots[1, 2 * k] = -ds / 2.0;
                    }
                }
            }

            return roots;
        }


        /// <summary>
        /// 获得实根
        /// 第一步将多项式分解为低次因子
        /// 第二步计算二次多项式的实根
        /// </summary>
        public List<double> GetRealRoot(double eps = 0.000001)
        {
            int n = 0;
            double[] b = null;
            if (this.coefficients != null)
            {
                n = this.coefficients.Length;
            }
            else
            {
                return null;
            }
            if (n < 1) return null;
            b = new double[n];


            for (int i = 0; i < n; i++)
                b[i] = this.coefficients[i];


            // Same factoring as GetAllRoot, but only real roots are kept.
            for (int k = n; k > 2; k -= 2)
            {
                double ba = 0.0;
                double c = 0.0;
                double a = eps;
                double u = eps;

                while ((Math.Abs(a - ba) >= eps) && (Math.Abs(u - c) >= eps))
                {
                    a = ba;
                    u = c;
                    ImproveFactor(ref ba, ref c, k);
                }

                DivideByFactor(b, ba, c, k - 2);
            }


            List<double> li = new List<double>();

            double p, q;
            int m = n / 2;

            if ((n & 1) == 0)
            {
                for (int k = 0; k < m; k++)
                {
                    p = b[2 * k];
                    q = b[2 * k + 1];

                    var delta = p * p - q * 4.0;
                    // Quadratics with negative discriminant add nothing, so the list can hold
                    // fewer than n roots.
                    if (!(delta < 0.0))
                    {
                        var ds = Math.Sqrt(Math.Abs(delta));
                        li.Add((-p + ds) / 2.0);
                        li.Add((-p - ds) / 2.0);
                    }
                }
            }
            else
            {
                li.Add(0 - b[0]);
                for (int k = 1; k <= m; k++)
                {
                    p = b[2 * k - 1];
                    q = b[2 * k];

                    var delta = p * p - q * 4.0;
                    if (!(delta < 0.0))
                    {
                        var ds = Math.Sqrt(Math.Abs(delta));
                        li.Add((-p + ds) / 2.0);
                        li.Add((-p - ds) / 2.0);
                    }
                }
            }
            return li;
        }


        /// <summary>
        /// 计算x点处的多项式值
        /// </summary>
        public double GetResult(double x)
        {
            if (this.coefficients == null)
                return double.NaN;

            // Evaluates the scaled polynomial, x^n plus each coefficient times the matching lower
            // power; for [-3, 2] at x = 3 this is 9 - 9 + 2 = 2.
            return Math.Pow(x, this.coefficients.Length) + this.coefficients.Select((t, i) => t * Math.Pow(x, this.coefficients.Length - i - 1)).Sum();
        }

        private double GetDerivative(double x)
        {
            if (this.coefficients == null) return double.NaN;

            int n = this.coefficients.Length;
            double sum = 0;
            // Derivative of the implied leading x^n term; the constant coefficient is left out of
            // the loop below.
            sum = n * Math.Pow(x, n - 1);
            for (int i = 0; i < n - 1; i++)
            {
                sum += this.coefficients[i] * (n - i - 1) * Math.Pow(x, n - i - 2);
            }
            return sum;
        }

        /// <summary>
        /// 牛顿迭代法
        /// </summary>
        public double FindRoot(double x, double eps = 0.000001)
        {
            // A start whose value is already within eps of zero is returned unchanged.
            var a = this.GetResult(x);
            if (Math.Abs(a) > eps)
                return this.ExcuteFindRoot(x, a, eps);
            else
                return x;
        }

        /// <summary>
        /// 开始计算示例
        /// </summary>
        private double ExcuteFindRoot(double a, double b, double c)
        {
            // Newton step on the scaled polynomial; for x^2 - 3x + 2 from 0 it moves to 0 - 2 / -3
            // ≈ 0.667.
            double h = a - b / this.GetDerivative(a);
            b = this.GetResult(h);
            // Recurses with no step limit until the value at the new point is within c of zero.
            if (Math.Abs(b) > c)
            {
                return this.ExcuteFindRoot(h, b, c);
            }
            return h;
        }
    }
}
