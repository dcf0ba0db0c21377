using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Utility.Tests
{
    using newdllBase;
    using System;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Works the form as a user does: types into its controls and clicks its buttons, closing
    /// the message box a click ends in.
    /// </summary>
    internal static class FormDriver
    {
        public static ClientFile Open()
        {
            ClientFile form = new ClientFile();
            form.Show();
            return form;
        }

        public static void Type(Form form, string control, string text)
        {
            form.Controls.Find(control, true)[0].Text = text;
        }

        public static void Click(Form form, string button)
        {
            using (Timer closer = new Timer { Interval = 200 })
            {
                closer.Tick += (sender, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList())
                    {
                        box.Close();
                    }
                };
                closer.Start();
                ((Button)form.Controls.Find(button, true)[0]).PerformClick();
            }
        }

        /// <summary>Runs SQL on the program's own connection; values are taken in order as :p0, :p1, ...</summary>
        public static DataTable Query(string sql, params object[] values)
        {
            IDbCommand command = GlobalFunctions.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
            {
                IDbDataParameter parameter = command.CreateParameter();
                parameter.ParameterName = "p" + i;
                parameter.Value = values[i];
                command.Parameters.Add(parameter);
            }
            return GlobalFunctions.GetDataTable(command);
        }
    }
}
