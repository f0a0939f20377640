using System.Windows.Forms;

namespace Shared
{
    public class WidowsXP
    {
        /// <summary>Gives a form the system's visual styles.</summary>
        public static void XPVisualize(Form voForm)
        {
            Application.EnableVisualStyles();
        }
    }
}
