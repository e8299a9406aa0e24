/*
 * Keeps each form's size, position, maximized flag and optional extra key/value settings in a
 * static table keyed by a caller-chosen Guid, and persists the whole table as XML. StoreState
 * captures a form into the table, and RestoreState or RestoreStateWithPosition applies an entry
 * back, so a form must be stored before it can be restored under the same Guid. SaveStatesToStream
 * writes the table and LoadStatesFromStream replaces it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace PELTELOR.ElreVia.Controls.Common
{
	public static class DialogHelper
	{
		public static void StoreState(Form form, Guid stateGuid)
		{
			if (null == form)
				throw new ArgumentNullException("form");

			var state = new DialogState();
			state.Size = form.Size;
			state.Location = form.Location;
			// Maximized is recorded as true only for forms that offer a maximize box, and
			// RestoreState checks the same flag before maximizing.
			state.Maximized = form.MaximizeBox && (form.WindowState == FormWindowState.Maximized);

			// Forms implementing IDialogStateExtension can add their own string settings, which
			// travel with the state through save and load.
			IDialogStateExtension ds = form as IDialogStateExtension;
			if (ds != null)
				state.OptAdditionalSettings = ds.GetAdditionalSettings();

			// Overwrites any earlier entry stored under the same Guid.
			s_states[stateGuid] = state;
		}
		public static void RestoreState(Form form, Guid stateGuid)
		{
			RestoreState(form, stateGuid, false);
		}
		public static void RestoreStateWithPosition(Form form, Guid stateGuid)
		{
			RestoreState(form, stateGuid, true);
		}
		private static void RestoreState(Form form, Guid stateGuid, bool bWithPosition)
		{
			if (form == null)
				throw new ArgumentNullException("form");

			DialogState state;
			s_states.TryGetValue(stateGuid, out state);

			// A missing entry, or one with zero width and height, leaves the form untouched.
			if (state == null || state.Size.IsEmpty)
				return;

			try
			{
				// When the form is maximized the saved size is not applied.
				if (form.MaximizeBox && state.Maximized)
					form.WindowState = FormWindowState.Maximized;
				else
					form.Size = state.Size;

				// The saved position is used only when it is asked for, the form is not maximized,
				// and the saved rectangle overlaps at least one attached screen, so a form saved
				// on a monitor that is now gone opens at its default place.
				if (bWithPosition && !state.Maximized && IntersectsAnyVisibleScreen(state.Location, state.Size))
				{
					// A Manual start position keeps WinForms from replacing this Location with its
					// own start placement when the form is shown.
					form.StartPosition = FormStartPosition.Manual;
					form.Location = state.Location;
				}

				IDialogStateExtension ds = form as IDialogStateExtension;
				if (ds != null && (state.OptAdditionalSettings != null))
					ds.SetAdditionalSettings(state.OptAdditionalSettings);
			}
			catch
			{
				//do not care
			}
		}

		/// <summary>
		/// Returns true as soon as the rectangle overlaps one screen's bounds. For example,
		/// (-500,100) with size 400x300 ends at x -100 and misses a single screen that starts at 0.
		/// </summary>
		private static bool IntersectsAnyVisibleScreen(Point ptLocation, Size size)
		{
			Rectangle r = new Rectangle(ptLocation, size);

			bool bVisibleScreenFound = false;
			foreach (var screen in Screen.AllScreens)
			{
				if (r.IntersectsWith(screen.Bounds))
				{
					bVisibleScreenFound = true;
					break;
				}
			}

			return bVisibleScreenFound;
		}


		public static void SaveStatesToStream(Stream stream)
		{
			if (null == stream)
				throw new ArgumentNullException("stream");

			using (var wr = new XmlTextWriter(stream, Encoding.Default))
			{
				wr.Formatting = Formatting.Indented;

				wr.WriteStartDocument();
				
				wr.WriteStartElement("DialogHelper");

				foreach (var pair in s_states)
				{
					wr.WriteStartElement("State");

					// The braced "B" format is what new Guid(...) in LoadStatesFromStream parses
					// back.
					wr.WriteElementString("GUID", pair.Key.ToString("B"));  // IMPORTANT

					wr.WriteElementString("Maximized", pair.Value.Maximized.ToString());
					wr.WriteElementString("Width", pair.Value.Size.Width.ToString());
					wr.WriteElementString("Height", pair.Value.Size.Height.ToString());
					wr.WriteElementString("X", pair.Value.Location.X.ToString());
					wr.WriteElementString("Y", pair.Value.Location.Y.ToString());

					if (pair.Value.OptAdditionalSettings != null)
					{
						wr.WriteStartElement("AdditionalSettings");

						foreach (var pairOA in pair.Value.OptAdditionalSettings)
						{
							// Each setting key becomes an element name, so keys must be valid XML
							// names or the writer throws.
							wr.WriteElementString(pairOA.Key, pairOA.Value);
						}

						wr.WriteEndElement();
					}

					wr.WriteEndElement();
				}

				wr.WriteEndElement();

				wr.WriteEndDocument();
			}
		}
		public static void LoadStatesFromStream(Stream stream)
		{
			if (null == stream)
				throw new ArgumentNullException("stream");

			try
			{
				XmlDocument xd = new XmlDocument();
				xd.XmlResolver = null;
				// With no resolver, external resources referenced by the document are not fetched.
				xd.Load(stream);

				// The table is cleared only after the whole document has parsed, so unreadable XML
				// leaves the current states in place.
				s_states.Clear();

				foreach (var node in xd.DocumentElement.ChildNodes)
				{
					if (node is XmlElement)
					{
						if (((XmlElement)node).Name == "State")
						{
							// A State with a missing or malformed GUID, Width, Height, X or Y is
							// skipped on its own, and the other states still load.
							try
							{
								Guid guid = new Guid(((XmlElement)node)["GUID"].InnerXml);

								var state = new DialogState();

								var elemMaximized = ((XmlElement)node)["Maximized"];
								// Maximized is optional and stays false when the element is
								// absent.
								if (elemMaximized != null)
									state.Maximized = bool.Parse(elemMaximized.InnerXml);
								// Size and Location are fields of a class, so their struct members
								// can be assigned in place.
								state.Size.Width = int.Parse(((XmlElement)node)["Width"].InnerXml);
								state.Size.Height = int.Parse(((XmlElement)node)["Height"].InnerXml);
								state.Location.X = int.Parse(((XmlElement)node)["X"].InnerXml);
								state.Location.Y = int.Parse(((XmlElement)node)["Y"].InnerXml);

								var elemAdditionalSettings = ((XmlElement)node)["AdditionalSettings"];
								if (elemAdditionalSettings != null)
								{
									state.OptAdditionalSettings = new Dictionary<string, string>();

									foreach (var settingsNode in elemAdditionalSettings.ChildNodes)
									{
										var settingsElement = settingsNode as XmlElement;
										if (settingsElement != null)
										{
											// If a setting element is repeated, its last value
											// wins.
											state.OptAdditionalSettings[settingsElement.Name] = settingsElement.InnerText;
										}
									}
								}

								s_states[guid] = state;
							}
							catch
							{
								//do not care
							}
						}
					}
				}
			}
			catch
			{
				//do not care
			}
		}


		/// <summary>
		/// Shared by all forms for the life of the process, keyed by the Guids that callers pass
		/// in.
		/// </summary>
		static Dictionary<Guid, DialogState> s_states = new Dictionary<Guid,DialogState>();
	}

	/// <summary>
	/// Holds one saved entry; OptAdditionalSettings stays null when the form supplied no extra
	/// settings.
	/// </summary>
	class DialogState
	{
		public Size Size;
		public Point Location;
		public bool Maximized;
		public Dictionary<string, string> OptAdditionalSettings;
	}
}
