using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Controls;

namespace Example
{
    /// <summary>The Controls.WinForms family: age, diagnosis look-up and number box.</summary>
    static class ControlsTab
    {
        public static TabPage Create()
        {
            var page = new TabPage("Controls");
            var table = new DataTable();
            table.Columns.Add("Spell"); table.Columns.Add("Name"); table.Columns.Add("id");
            table.Rows.Add("gm", "Common cold", "7");
            table.Rows.Add("gxy", "Hypertension", "9");
            table.Rows.Add("gxz", "Hyperlipidemia", "12");
            table.Rows.Add("fy", "Pneumonia", "3");
            var data = new DataSet();
            data.Tables.Add(table);

            var age = new AgeControl { Location = new Point(120, 20) };
            var ageText = new Label { Location = new Point(400, 24), AutoSize = true };
            var ageButton = new Button { Text = "Age", Location = new Point(320, 20) };
            ageButton.Click += (s, e) => ageText.Text = age.Age() + "  " + age.Birthday().ToShortDateString();
            var diagnosis = new DiagnosisControl(data) { Location = new Point(120, 100) };
            var number = new NumberTextBox { Location = new Point(120, 60), Width = 150 };
            page.Controls.Add(new Label { Text = "Age", Location = new Point(10, 24), AutoSize = true });
            page.Controls.Add(new Label { Text = "Number", Location = new Point(10, 64), AutoSize = true });
            page.Controls.Add(new Label { Text = "Diagnosis (gx...)", Location = new Point(10, 104), AutoSize = true });
            page.Controls.AddRange(new Control[] { age, ageButton, ageText, number, diagnosis });
            return page;
        }
    }
}
