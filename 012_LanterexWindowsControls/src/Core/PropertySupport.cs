/*
 * Turns a lambda such as () => this.Volume into the string "Volume". It checks in turn that the
 * body is a member access, that the member is a property and that its getter is not static, and
 * each failed check throws an ArgumentException with a message from the project resources.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;

using Lanterex.Windows.Controls.Properties;

namespace Lanterex.Windows.Controls.Core
{
	public static class PropertySupport
	{
		/// <summary>
		/// Extracts the name of a property from an expression.
		/// </summary>
		/// <param name="propertyExpression">The expression.</param>
		/// <returns>The name of the property.</returns>
		/// <exception cref="System.ArgumentNullException">The <paramref name="propertyExpression"/> is null.</exception>
		/// <exception cref="System.ArgumentException">The <paramref name="propertyExpression"/> is not a MemberExpression.
		/// The <paramref name="propertyExpression"/> refers to a method, not a property.
		/// The <paramref name="propertyExpression"/> refers to a field, not a property.
		/// The expression is static, not an instance property.
		/// </exception>
		public static string ExtractPropertyName<T>(Expression<Func<T>> propertyExpression)
		{
			if (propertyExpression == null)
			{
				throw new ArgumentNullException("propertyExpression");
			}

			// A method call or a constant body is not a MemberExpression and is rejected here.
			MemberExpression memberExpression = propertyExpression.Body as MemberExpression;
			if (memberExpression == null)
			{
				throw new ArgumentException(Properties.Resources.PropertySupport_NotMemberAccessExpression_Exception, "propertyExpression");
			}

			// Field access is also a MemberExpression, so this second check is what excludes
			// fields.
			PropertyInfo property = memberExpression.Member as PropertyInfo;
			if (property == null)
			{
				throw new ArgumentException(Properties.Resources.PropertySupport_ExpressionNotProperty_Exception, "propertyExpression");
			}

			// Passing true includes non-public getters, so private and protected properties pass
			// the check.
			MethodInfo getMethod = property.GetGetMethod(true);
			if (getMethod.IsStatic)
			{
				throw new ArgumentException(Properties.Resources.PropertySupport_StaticExpression_Exception, "propertyExpression");
			}

			return memberExpression.Member.Name;
		}
	}
}
