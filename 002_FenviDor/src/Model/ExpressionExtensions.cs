using System.Linq.Expressions;
using System.Reflection;

namespace FenviDor.Model
{
    public static class ExpressionExtensions
    {
        /// <summary>
        /// The member that a lambda such as () => Name or x => x.Name reads.
        /// </summary>
        public static MemberInfo GetMemberInfo(this Expression expression)
        {
            var body = expression is LambdaExpression lambda ? lambda.Body : expression;
            if (body is UnaryExpression unary)
            {
                body = unary.Operand;
            }
            return ((MemberExpression)body).Member;
        }
    }
}
