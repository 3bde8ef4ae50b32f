using System;
using System.Linq.Expressions;
using System.Reflection;

namespace FenviDor.Model
{
    /// <summary>
    /// The member that a property lambda such as () => Name reads, for raising change notifications by name.
    /// </summary>
    public static class ExpressionExtensions
    {
        public static MemberInfo GetMemberInfo(this Expression expression)
        {
            var body = expression is LambdaExpression lambda ? lambda.Body : expression;
            // A value-type property is boxed in a conversion around the member access.
            if (body is UnaryExpression unary)
            {
                body = unary.Operand;
            }
            var member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression does not read a member.", "expression");
            }
            return member.Member;
        }
    }
}
