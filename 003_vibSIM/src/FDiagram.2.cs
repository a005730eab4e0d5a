/*
 * Declares a private parameterless delegate type nested in the diagram form.
 */
using System.Windows.Forms;
using System.Timers;
using DataHandling;
using DalraRex;

namespace vibSIM
{
	public partial class FDiagram : Form
	{
		private delegate void ShowDataCallback();
	}
}
