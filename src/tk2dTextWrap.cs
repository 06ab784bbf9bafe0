using System;

/// <summary>
/// Shows a value on a text mesh, through the custom converter when one is set, else the format.
/// </summary>
public class tk2dTextWrap<T>
{
    tk2dTextMesh textMesh;
    string format;
    Func<T, string> converter;
    T value;

    public tk2dTextWrap(tk2dTextMesh textMesh, T value, string format)
    {
        this.textMesh = textMesh;
        this.format = format;
        Value = value;
    }

    public void SetCustomConverter(Func<T, string> converter)
    {
        this.converter = converter;
    }

    /// <summary>
    /// Setting it shows the new value at once.
    /// </summary>
    public T Value
    {
        get { return value; }
        set
        {
            this.value = value;
            if (converter != null)
            {
                textMesh.text = converter(value);
            }
            else if (string.IsNullOrEmpty(format))
            {
                textMesh.text = value.ToString();
            }
            else
            {
                textMesh.text = string.Format(format, value);
            }
            textMesh.Commit();
        }
    }
}
