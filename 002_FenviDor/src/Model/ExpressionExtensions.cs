using System;
using System.Linq.Expressions;
using System.Reflection;
using ContinuousLinq.Reactive;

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

        /// <summary>
        /// Names a property of <paramref name="source"/> that bound UI follows; its setter announces each change, so
        /// nothing more is wired here. An expression that reads no member throws.
        /// </summary>
        public static MemberInfo Bindable<T>(this T source, Expression<Func<T, object>> property) where T : ReactiveObject
        {
            return property.GetMemberInfo();
        }
    }
}
