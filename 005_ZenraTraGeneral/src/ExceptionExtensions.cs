/*
 * Reads an exception's HResult through reflection, finding the property whether it is public or
 * not; First throws InvalidOperationException when no property has that name.
 */
using System;
using System.Linq;

namespace ZenraTra.General
{
    public static class ExceptionExtensions
    {
        public static int HResultPublic(this Exception exception)
        {
            var hresultProperty = exception.GetType()
                .GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)
                .Where(z => z.Name.Equals("HResult")).First();

            return (int)hresultProperty.GetValue(exception, null);
        }
    }
}
