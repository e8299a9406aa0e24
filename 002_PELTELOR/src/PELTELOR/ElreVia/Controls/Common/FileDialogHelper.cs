/*
 * Remembers, per caller-chosen Guid, the folder of a file dialog's last chosen file and its filter
 * index, in one static map shared by every dialog in the process. Call StoreState after the user
 * picks a file and RestoreState before the dialog is shown again. SaveStatesToStream and
 * LoadStatesFromStream move the whole map to and from an XML document.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace PELTELOR.ElreVia.Controls.Common
{
	public static class FileDialogHelper
	{
		public static void StoreState(FileDialog fd, Guid stateGuid)
		{
			if (fd == null) throw new ArgumentNullException("fd");
			FileDialogState state = new FileDialogState();
			// Path.GetDirectoryName throws on an empty or malformed FileName, so the user's
			// Documents folder is stored in that case.
			try { state.Directory = Path.GetDirectoryName(fd.FileName); }
			catch { state.Directory = Environment.GetFolderPath(Environment.SpecialFolder.Personal); }
			state.FilterIndex = fd.FilterIndex;
			s_states[stateGuid] = state;
		}

		public static void RestoreState(FileDialog fd, Guid stateGuid)
		{
			if (fd== null) throw new ArgumentNullException("fd");
			FileDialogState state;
			s_states.TryGetValue(stateGuid, out state);
			if (state == null) return;
			// Each assignment has its own catch, so a rejected directory still lets the filter
			// index be restored.
			try { fd.InitialDirectory = state.Directory; } catch { }
			try { fd.FilterIndex = state.FilterIndex; } catch { }
		}

		public static void SaveStatesToStream(Stream stream)
		{
			if (stream == null) throw new ArgumentNullException("stream");
			using (XmlTextWriter xmlw = new XmlTextWriter(stream, System.Text.Encoding.Default))
			{
				xmlw.Formatting = Formatting.Indented;
				xmlw.WriteStartDocument();
				xmlw.WriteStartElement("FileDialogHelper");

				foreach (KeyValuePair<Guid, FileDialogState> kvp in s_states)
				{
					xmlw.WriteStartElement("State");
					// The B format writes the Guid inside braces, a form that new Guid(string)
					// accepts on load.
					xmlw.WriteElementString("GUID", kvp.Key.ToString("B"));
					xmlw.WriteElementString("Directory", kvp.Value.Directory);
					xmlw.WriteElementString("FilterIndex", XmlConvert.ToString(kvp.Value.FilterIndex));
					xmlw.WriteEndElement();
				}

				xmlw.WriteEndElement();
				xmlw.WriteEndDocument();
			}
		}

		public static void LoadStatesFromStream(Stream stream)
		{
			if (stream == null) throw new ArgumentNullException("stream");
			try
			{

				XmlDocument doc = new XmlDocument();
				// A null resolver keeps Load from fetching an external DTD or entities named in
				// the stream.
				doc.XmlResolver = null;
				doc.Load(stream);
				// The map is cleared only after Load succeeds, so malformed XML leaves the current
				// states intact. A valid document with no State elements empties the map.
				s_states.Clear();
				foreach (XmlNode cn in doc.DocumentElement.ChildNodes)
				{
					if (cn is XmlElement && cn.Name == "State")
					{
						// Each entry has its own try, so a missing child element, a bad GUID or a
						// bad number skips only that State. A repeated GUID keeps its last entry.
						try
						{
							Guid stateGuid = new Guid(((XmlElement)cn)["GUID"].InnerXml);
							FileDialogState state = new FileDialogState();
							// InnerText undoes the entity escaping that the writer applied to
							// characters such as & in the path.
							state.Directory = ((XmlElement)cn)["Directory"].InnerText;
							state.FilterIndex = int.Parse(((XmlElement)cn)["FilterIndex"].InnerXml);
							s_states[stateGuid] = state;
						}
						catch { }
					}
				}
			}
			catch { }
		}

		private static Dictionary<Guid, FileDialogState> s_states = new Dictionary<Guid, FileDialogState>();
	}

	class FileDialogState
	{
		public string Directory;
		public int FilterIndex;
	}

}
