/*
 * Turns a property-access lambda such as x => x.A.B.C into a compiled getter and setter that take
 * object arguments, plus a combined property name. It walks the member chain from the last
 * property back to the parameter, keeping the last property's accessors and the intermediate
 * getters in source order. Those getters are chained onto a cast of the root argument, and the
 * result is packaged in a PropertyGetterAndSetter. Any failure yields null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Konstrukt.Models;

namespace Konstrukt.Helpers
{
    internal static class PropertyHelper
    {
        internal static PropertyGetterAndSetter GetPropertyGetterAndSetterFromExpression(LambdaExpression lambdaExpression)
        {
            try
            {
                bool isFirst = true;
                // (object x, object y) =>
                var paramX = Expression.Parameter(typeof(object), "x");
                Type typeOfX = null; // (Type)x
                var paramY = Expression.Parameter(typeof(object), "y");
                Type typeOfY = null; // (Type)y
                MethodInfo setMethod = null; // x.cast<Type>().SetMethod(y.convertto<prop type>())
                MethodInfo getMethod = null; // x.cast<Type()>.GetMethod())
                List<string> propertyNames = new List<string>();
                List<MethodInfo> getMethods = new List<MethodInfo>();
                Expression body = lambdaExpression.Body;
                // Each pass peels one member from the outside in: for x.A.B.C the loop sees C
                // first, then B, then A.
                while (body is MemberExpression memberExpression)// Get properties from lamdba
                {
                    // A field access fails this cast. The exception is caught below, and the
                    // method then returns null.
                    var currentProperty = (PropertyInfo)memberExpression.Member;
                    // Only the outermost member supplies the set and get methods and the value
                    // type. Every later member is an intermediate step, whose getter is put at the
                    // front of the list.
                    if (isFirst)
                    {
                        setMethod = currentProperty.GetSetMethod();
                        getMethod = currentProperty.GetGetMethod();
                        propertyNames.Add(currentProperty.Name);
                        typeOfY = currentProperty.PropertyType;
                        isFirst = false;
                        body = memberExpression.Expression;
                        continue;
                    }
                    // Inserting at index 0 restores source order: after C is consumed, B and then
                    // A leave getMethods as [get_A, get_B].
                    getMethods.Insert(0, currentProperty.GetGetMethod());
                    propertyNames.Insert(0, currentProperty.Name);
                    body = memberExpression.Expression;
                }
                // The chain must end at the lambda parameter; a chain rooted in a method call or a
                // constant is rejected.
                if (body is ParameterExpression)
                {
                    typeOfX = body.Type;
                }
                else
                {
                    throw new Exception("Failed to interpret given LambdaExpression");
                }
                Expression castX = Expression.Convert(paramX, typeOfX);
                // Converting y to the property type unboxes value types, so passing a value of
                // some other type throws InvalidCastException when the setter runs.
                Expression convertY = Expression.Convert(paramY, typeOfY);
                // For x.A.B.C this builds ((T)x).get_A().get_B(); with a single property, the cast
                // itself is the call target.
                Expression exp = getMethods.Count == 0 ? castX : getMethods.Aggregate(
                    castX,
                    (parameter, method) => Expression.Call(parameter, method)
                );

                // A property with no public setter gives a null setMethod, so Expression.Call
                // throws here and the method returns null instead of a getter-only result.
                var newLambdaAction = Expression.Lambda<Action<object, object>>(
                    Expression.Call(exp, setMethod, convertY),
                    paramX, paramY
                );
                var newLambdaFunc = Expression.Lambda<Func<object, object>>(
                    Expression.Convert(Expression.Call(exp, getMethod), typeof(object)),
                    paramX
                );

                // The getter boxes the value, so value-type properties such as int get accessors
                // too. For x.A.B.C this gives "ABC", the names joined with no separator.
                var name = string.Join("", propertyNames);
                var setter = newLambdaAction.Compile();
                var getter = newLambdaFunc.Compile();

                return new PropertyGetterAndSetter
                {
                    Getter = getter,
                    Setter = setter,
                    PropertyName = name
                };
            }
            catch (Exception)
            {
                // Every failure, whether a bad shape, a field member, a missing setter or a
                // compile error, is reported the same way, so callers must null-check the result.
                return null;
            }
        }
    }
}
