using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;
using ServerManager.Lib.Forms;

namespace ServerManager.Lib.Registry.Explorer
{
    /// <summary>
    /// The dialogs that edit one registry value: its name (only while the value is new) and its
    /// data. Value is a copy of the given value, changed only when OK passes validation.
    /// </summary>
    public abstract class BaseSetValueForm : Form
    {
        private readonly TextBox txtName = new TextBox();
        private readonly bool isNew;
        private RegistryAttributeValue value;

        protected BaseSetValueForm(string title, RegistryAttributeValue value, bool isNew, Control dataCtrl, int dataHeight)
        {
            this.value = value;
            this.isNew = isNew;

            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 110 + dataHeight);

            Label lblName = new Label { Text = "Value &name:", Location = new Point(12, 12), AutoSize = true };
            txtName.SetBounds(12, 30, 356, 20);
            txtName.Text = value.Attribute.DisplayName;
            txtName.ReadOnly = !isNew;
            Label lblData = new Label { Text = "Value &data:", Location = new Point(12, 60), AutoSize = true };
            dataCtrl.SetBounds(12, 78, 356, dataHeight);

            Button btnOK = new Button { Text = "OK", Size = new Size(75, 23), Location = new Point(212, 88 + dataHeight) };
            Button btnCancel = new Button { Text = "Cancel", Size = new Size(75, 23), Location = new Point(293, 88 + dataHeight), DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            AcceptButton = dataCtrl is TextBox && ((TextBox)dataCtrl).Multiline ? null : btnOK;
            CancelButton = btnCancel;

            Controls.AddRange(new Control[] { lblName, txtName, lblData, dataCtrl, btnOK, btnCancel });
        }

        public RegistryAttributeValue Value
        {
            get { return value; }
        }

        /// <summary>Writes the edited data into the copy; throws with a message when the data is not valid.</summary>
        protected abstract void SetData(RegistryAttributeValue copy);

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                if (isNew && String.IsNullOrEmpty(txtName.Text))
                    throw new Exception("Please enter a value name.");
                RegistryAttributeValue copy = new RegistryAttributeValue(value);
                if (isNew)
                    copy.Attribute.Name = txtName.Text;
                SetData(copy);
                value = copy;
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
    }

    /// <summary>String and expandable string values.</summary>
    public class SetStringValueForm : BaseSetValueForm
    {
        private readonly TextBox txt;

        public SetStringValueForm(RegistryAttributeValue value, bool isNew)
            : this(value, isNew, new TextBox())
        {
        }

        private SetStringValueForm(RegistryAttributeValue value, bool isNew, TextBox txt)
            : base("Edit String", value, isNew, txt, 20)
        {
            this.txt = txt;
            txt.Text = value.StrValue ?? string.Empty;
        }

        protected override void SetData(RegistryAttributeValue copy)
        {
            copy.StrValue = txt.Text;
        }
    }

    /// <summary>Multi-string values, one string a line; empty lines are dropped.</summary>
    public class SetMultiStringValueForm : BaseSetValueForm
    {
        private readonly TextBox txt;

        public SetMultiStringValueForm(RegistryAttributeValue value, bool isNew)
            : this(value, isNew, new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, AcceptsReturn = true })
        {
        }

        private SetMultiStringValueForm(RegistryAttributeValue value, bool isNew, TextBox txt)
            : base("Edit Multi-String", value, isNew, txt, 160)
        {
            this.txt = txt;
            txt.Lines = value.StrValues ?? new string[0];
        }

        protected override void SetData(RegistryAttributeValue copy)
        {
            List<string> lines = new List<string>();
            foreach (string line in txt.Lines)
            {
                if (line.Length > 0)
                    lines.Add(line);
            }
            copy.StrValues = lines.ToArray();
        }
    }

    /// <summary>DWORD and QWORD values, entered in hexadecimal or decimal.</summary>
    public class SetUIntValueForm : BaseSetValueForm
    {
        private readonly TextBox txt;
        private readonly RadioButton rdoHex;
        private readonly RadioButton rdoDec;
        private readonly bool isQWord;

        public SetUIntValueForm(RegistryAttributeValue value, bool isNew)
            : this(value, isNew, new Panel())
        {
        }

        private SetUIntValueForm(RegistryAttributeValue value, bool isNew, Panel pnl)
            : base(value.Attribute.DataType == RegistryValueKind.QWord ? "Edit QWORD Value" : "Edit DWORD Value", value, isNew, pnl, 48)
        {
            isQWord = value.Attribute.DataType == RegistryValueKind.QWord;
            txt = new TextBox { Location = new Point(0, 0), Width = 356 };
            rdoHex = new RadioButton { Text = "&Hexadecimal", Location = new Point(0, 26), AutoSize = true, Checked = true };
            rdoDec = new RadioButton { Text = "&Decimal", Location = new Point(120, 26), AutoSize = true };
            pnl.Controls.AddRange(new Control[] { txt, rdoHex, rdoDec });
            txt.Text = Number.ToString("x");
            rdoHex.CheckedChanged += Base_CheckedChanged;
        }

        private ulong Number
        {
            get { return isQWord ? Value.UInt64Value : Value.UInt32Value; }
        }

        /// <summary>Switching the base rewrites the number shown, when it parses.</summary>
        private void Base_CheckedChanged(object sender, EventArgs e)
        {
            ulong n;
            if (ulong.TryParse(txt.Text, rdoHex.Checked ? NumberStyles.Integer : NumberStyles.HexNumber, CultureInfo.InvariantCulture, out n))
                txt.Text = rdoHex.Checked ? n.ToString("x") : n.ToString(CultureInfo.InvariantCulture);
        }

        protected override void SetData(RegistryAttributeValue copy)
        {
            ulong n;
            if (!ulong.TryParse(txt.Text, rdoHex.Checked ? NumberStyles.HexNumber : NumberStyles.Integer, CultureInfo.InvariantCulture, out n)
                || (!isQWord && n > uint.MaxValue))
                throw new Exception(String.Format("Please enter a {0} number from 0 to {1}.",
                    rdoHex.Checked ? "hexadecimal" : "decimal",
                    rdoHex.Checked ? (isQWord ? ulong.MaxValue : uint.MaxValue).ToString("x") : (isQWord ? ulong.MaxValue : uint.MaxValue).ToString()));
            if (isQWord)
                copy.UInt64Value = n;
            else
                copy.UInt32Value = (uint)n;
        }
    }

    /// <summary>Binary values, written as hexadecimal bytes separated by spaces ("01 a0 ff").</summary>
    public class SetBinaryValueForm : BaseSetValueForm
    {
        private readonly TextBox txt;

        public SetBinaryValueForm(RegistryAttributeValue value, bool isNew)
            : this(value, isNew, new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Font = new Font(FontFamily.GenericMonospace, 9f) })
        {
        }

        private SetBinaryValueForm(RegistryAttributeValue value, bool isNew, TextBox txt)
            : base("Edit Binary Value", value, isNew, txt, 120)
        {
            this.txt = txt;
            byte[] data = value.BinaryValue ?? new byte[0];
            txt.Text = BitConverter.ToString(data).Replace('-', ' ').ToLowerInvariant();
        }

        protected override void SetData(RegistryAttributeValue copy)
        {
            List<byte> bytes = new List<byte>();
            foreach (string part in txt.Text.Split(new char[] { ' ', '\t', '\r', '\n', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                byte b;
                if (!byte.TryParse(part, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out b))
                    throw new Exception(String.Format("'{0}' is not a hexadecimal byte (00 to ff).", part));
                bytes.Add(b);
            }
            copy.BinaryValue = bytes.ToArray();
        }
    }

    /// <summary>Asks for the name of a new registry key; a key name holds no backslash.</summary>
    public class CreateKeyForm : Form
    {
        private readonly TextBox txtName = new TextBox();

        public CreateKeyForm()
        {
            Text = "New Key";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 90);

            Label lbl = new Label { Text = "Key &name:", Location = new Point(12, 12), AutoSize = true };
            txtName.SetBounds(12, 30, 356, 20);
            Button btnOK = new Button { Text = "OK", Size = new Size(75, 23), Location = new Point(212, 60) };
            Button btnCancel = new Button { Text = "Cancel", Size = new Size(75, 23), Location = new Point(293, 60), DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lbl, txtName, btnOK, btnCancel });
        }

        public string Value { get; private set; }

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                string name = txtName.Text.Trim();
                if (name.Length == 0)
                    throw new Exception("Please enter a key name.");
                if (name.IndexOf('\\') >= 0)
                    throw new Exception("A key name cannot contain a backslash.");
                Value = name;
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                CBMessageBox.Show(ex);
            }
        }
    }
}
