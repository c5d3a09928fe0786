// Stand-in for the maker's NtClass controls, which aren't to be had: thin subclasses of the
// Windows Forms controls with the members the Central do Contador's window sets.
using System.Windows.Forms;

namespace NtClass.Forms
{
    public class ntFormBase : Form
    {
        public bool SempreEditando { get; set; }
    }
}

namespace NtClass.Controls
{
    public class ntTextDate : DateTimePicker
    {
        public string TextAnterior { get; set; }
    }

    public class ntTextDateTime : ntTextDate
    {
    }

    public class ntText : TextBox
    {
        public string TextAnterior { get; set; }
    }

    public class ntLabel : Label
    {
    }

    public class ntGrid : DataGridView
    {
    }

    public class ntButton : Button
    {
    }

    public class ntCheckBox : CheckBox
    {
    }
}

namespace NtClass.Extensions
{
    /// <summary>
    /// Wraps a value so a grid can bind it by the property name "Value".
    /// </summary>
    public class ClassWrapper<T>
    {
        public ClassWrapper(T value)
        {
            Value = value;
        }

        public T Value { get; set; }
    }
}
