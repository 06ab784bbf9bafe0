using System.Collections;
using System.Reflection;
using PriveLio.Diagnostics;

/// <summary>
/// Checks that a handler got everything the inspector should have set.
/// </summary>
public static class Director
{
    /// <summary>
    /// Asserts that every public reference field of o, and each element of its public arrays and
    /// lists, is set.
    /// </summary>
    public static void InspectPublicField(object o)
    {
        foreach (var field in o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // Strings are left out: the inspector always gives them a value.
            if (field.FieldType.IsValueType || field.FieldType == typeof(string))
            {
                continue;
            }

            var value = field.GetValue(o);
            bool set = IsSet(value);
            if (set && value is IList)
            {
                foreach (var element in (IList)value)
                {
                    set &= IsSet(element);
                }
            }
            Debugger.Assert(set, "Director.InspectPublicField : " + o.GetType().Name + "." + field.Name + " is not set.");
        }
    }

    static bool IsSet(object value)
    {
        // A destroyed engine object compares equal to null.
        return value is UnityEngine.Object ? (UnityEngine.Object)value != null : value != null;
    }
}
