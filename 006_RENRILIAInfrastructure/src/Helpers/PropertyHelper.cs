/*
 * Turns a lambda that reads a property into that property's name. Both overloads pass the lambda's
 * body to GetMemberName, which unwraps one conversion node and returns the accessed member's name.
 */
using System;
using System.Linq.Expressions;

namespace RENRILIA.Infrastructure.Helpers
{
    /// <summary>The name of the property an expression reads, e.g. () => Title or o => o.Title.</summary>
    public static class PropertyHelper
    {
        public static string GetPropertyName<T>(Expression<Func<T, object>> property)
        {
            return GetMemberName(property.Body);
        }

        public static string GetPropertyName<T>(Expression<Func<T>> property)
        {
            return GetMemberName(property.Body);
        }

        private static string GetMemberName(Expression body)
        {
            // A value-type property read through Func<T, object> is boxed, so the body is a
            // Convert node around the member access; e.g. o => o.Count arrives as
            // Convert(o.Count).
            var unary = body as UnaryExpression;
            if (unary != null)
            {
                body = unary.Operand;
            }
            var member = body as MemberExpression;
            // Anything but a member access fails here, such as a method call; a field read also
            // passes, since MemberExpression covers fields too.
            if (member == null)
            {
                throw new ArgumentException("The expression does not read a property.");
            }
            return member.Member.Name;
        }
    }
}
