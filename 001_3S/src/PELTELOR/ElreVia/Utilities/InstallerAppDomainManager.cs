/*
 * Runs as the AppDomainManager of a plug-in inspection process and writes an XML report about one
 * plug-in assembly. InitializeNewDomain points the new domain's probing at the folder of the first
 * command-line subject. The public DumpPlugInInfo then hooks the domain's resolve and load events,
 * loads the plug-in and writes its identity, marker attributes, tagged types, transitively
 * referenced components, strong-named dependencies, license resources, collected log entries and
 * failed dependencies. The instance dictionaries are filled by OnAssemblyLoad and read by the
 * nested resolver, so both see every load as it happens. Only when writing fails is an exception
 * file written instead.
 */
#define DEBUG

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;

namespace PELTELOR.ElreVia.Utilities
{
	/// <summary>
	/// Besides configuring domain setup, each instance owns the two load caches that its resolver
	/// shares for the length of one dump.
	/// </summary>
	public class InstallerAppDomainManager : AppDomainManager
	{
		/// <summary>
		/// The runtime calls this while the domain is being created, so nothing else in the class
		/// has run yet.
		/// </summary>
		public override void InitializeNewDomain(AppDomainSetup appDomainInfo)
		{
			CommandLine commandLine = new CommandLine();

			// Without at least one subject there is no directory to probe, so the process ends
			// with exit code 1.
			if (commandLine.Subjects == null || commandLine.Subjects.Length < 1) {
				Environment.Exit(1);
				return;
			}

			// This will force the two AppDomains to use the same probing path.
			appDomainInfo.ApplicationBase = Path.GetDirectoryName(commandLine.Subjects[0]);
			// With app-base probing switched off and any non-null PrivateBinPathProbe value, only
			// PrivateBinPath is searched; the resolver later reads that same PrivateBinPath as its
			// second lookup step.
			appDomainInfo.DisallowApplicationBaseProbing = true;
			appDomainInfo.DisallowBindingRedirects = true;
			appDomainInfo.PrivateBinPath = Path.GetDirectoryName(commandLine.Subjects[0]);
			appDomainInfo.PrivateBinPathProbe = "excludeAppBase";
		}

		/// <summary>
		/// Both maps are keyed by assembly full name and only ever grow; the resolver receives
		/// these same instances, not copies, so loads recorded here are visible to it immediately.
		/// </summary>
		internal readonly Dictionary<string, Assembly> _loadedAssemblies = new Dictionary<string, Assembly>();
		internal readonly Dictionary<string, Assembly> _loadedReflectionAssemblies = new Dictionary<string, Assembly>();

		/// <summary>
		/// Returns true once the full report has been written to stOutputFile, and false after
		/// writing the exception text to stExceptionFile; gacSearchPath entries are folders
		/// relative to the plug-in's directory and bDisableReferenceChecks is handed to the log
		/// list.
		/// </summary>
		public bool DumpPlugInInfo(string stPlugInPath, string stCommonFolder,  string stOutputFile,  string stExceptionFile, string[] gacSearchPath, bool bDisableReferenceChecks = false)
		{
			AssemblyReferenceResolver resolver = new AssemblyReferenceResolver(gacSearchPath, _loadedAssemblies, _loadedReflectionAssemblies);
			try {
				// The handlers must be in place before LoadFrom, because resolving the plug-in's
				// dependencies can already happen during that call.
				AppDomain.CurrentDomain.AssemblyResolve += resolver.OnAssemblyResolve;
				AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve += resolver.OnReflectionOnlyAssemblyResolve;
				AppDomain.CurrentDomain.AssemblyLoad += OnAssemblyLoad;

				Assembly assembly = Assembly.LoadFrom(stPlugInPath);
				// Until this assignment the resolver skips its probing-path step, so dependencies
				// requested while LoadFrom runs can only come from the cache, PrivateBinPath or,
				// for reflection-only loads, ReflectionOnlyLoad.
				resolver.BaseAssembly = assembly;

				// The output file is opened only after the plug-in has loaded, so a load failure
				// produces just the exception file.
				using (AuthFileStream authStream = AuthFile.OpenWrite(stOutputFile)) {
					using (XmlTextWriter writer = new XmlTextWriter(authStream, null)) {
						writer.Formatting = Formatting.Indented;
						DumpPlugInInfo(assembly, writer, gacSearchPath, bDisableReferenceChecks);
					}
				}
				return true;
			} catch (BadImageFormatException ex) {
				using (AuthFileStream authStream = AuthFile.OpenWrite(stExceptionFile)) {
					using (StreamWriter writer = new StreamWriter(authStream)) {
						writer.Write("BIFE|" + GetExceptionText(ex));
					}
				}
				return false;
			} catch (Exception ex) {
				using (AuthFileStream authStream = AuthFile.OpenWrite(stExceptionFile)) {
					using (StreamWriter writer = new StreamWriter(authStream)) {
						writer.Write(GetExceptionText(ex));
					}
				}
				return false;
			} finally {
				AppDomain.CurrentDomain.AssemblyResolve -= resolver.OnAssemblyResolve;
				AppDomain.CurrentDomain.ReflectionOnlyAssemblyResolve -= resolver.OnReflectionOnlyAssemblyResolve;
				AppDomain.CurrentDomain.AssemblyLoad -= OnAssemblyLoad;
			}
		}

		/// <summary>
		/// Flattens an exception chain into lines, prefixing each nesting level with one more "--"
		/// and loader exceptions with "-&gt;". Example: an outer "A" wrapping "B" gives "A", then
		/// "--B"; the final TrimEnd drops the trailing newline.
		/// </summary>
		private static string GetExceptionText(Exception ex)
		{
			LStringBuilder sb = new LStringBuilder();
			string prefix = "";
			do {
				sb.Append(prefix);
				sb.AppendLine(ex.Message);

				if (ex is ReflectionTypeLoadException) {
					foreach (Exception loaderException in ((ReflectionTypeLoadException)ex).LoaderExceptions) {
						sb.Append(prefix);
						sb.Append("->");
						sb.AppendLine(loaderException.Message);
					}
				}

				ex = ex.InnerException;
				prefix += "--";
			} while (ex != null);
			return sb.ToString().TrimEnd();
		}

		/// <summary>
		/// An assembly loaded again under the same full name replaces the earlier entry, so the
		/// last load wins.
		/// </summary>
		private void OnAssemblyLoad(object sender, AssemblyLoadEventArgs args)
		{
			if (args.LoadedAssembly.ReflectionOnly) {
				_loadedReflectionAssemblies[args.LoadedAssembly.FullName] = args.LoadedAssembly;
			} else {
				_loadedAssemblies[args.LoadedAssembly.FullName] = args.LoadedAssembly;
			}
		}

		/// <summary>
		/// Writes one PlugInInformation element whose children always appear in this order:
		/// identity, attribute data, license resources, TypeInfos, RelatedFiles,
		/// InterfaceComponents, GacComponents, license resource infos, LogEntries,
		/// FailedDependencies.
		/// </summary>
		private static void DumpPlugInInfo(Assembly assembly, XmlWriter writer, string[] gacSearchPath, bool bDisableReferenceChecks)
		{
			// Problems are collected here instead of thrown, so one bad dependency does not stop
			// the report; dicErrors keeps only the last cause per assembly full name.
			LogEntryList logentries = new LogEntryList(bDisableReferenceChecks);
			var dicErrors = new LDictionary<string, string>();
			var gacAssemblies = new LHashSet<string>(); // full names of assemblies that were found in the GAC
			Debug.Assert(assembly != null);
			Debug.Assert(writer != null);

			writer.WriteStartElement("PlugInInformation");

			writer.WriteElementString("AssemblyName", assembly.FullName);
			writer.WriteElementString("CodeBase", assembly.Location);
			// GetAssemblyName reads the file's metadata again, because the processor architecture
			// is taken from that fresh AssemblyName.
			AssemblyName asmName = AssemblyName.GetAssemblyName(assembly.Location);
			writer.WriteElementString("ProcessorArchitecture", asmName.ProcessorArchitecture.ToString());

			// The well-known info attributes are cast directly; the product's own attributes are
			// matched by full type name and read through reflection, so this code needs no
			// compile-time reference to the assembly that declares them.
			object[] arrAttributes = assembly.GetCustomAttributes(false);
			if (arrAttributes != null) {
				foreach (object attribute in arrAttributes) {
					if (attribute is AssemblyCompanyAttribute) {
						writer.WriteElementString("Company", ((AssemblyCompanyAttribute)attribute).Company);
					} else if (attribute is AssemblyCopyrightAttribute) {
						writer.WriteElementString("Copyright", ((AssemblyCopyrightAttribute)attribute).Copyright);
					} else if (attribute is AssemblyDescriptionAttribute) {
						writer.WriteElementString("Description", ((AssemblyDescriptionAttribute)attribute).Description);
					} else if (attribute is AssemblyProductAttribute) {
						writer.WriteElementString("Product", ((AssemblyProductAttribute)attribute).Product);
					} else if (attribute is AssemblyTitleAttribute) {
						writer.WriteElementString("Title", ((AssemblyTitleAttribute)attribute).Title);
					} else if (attribute is AssemblyTrademarkAttribute) {
						writer.WriteElementString("Trademark", ((AssemblyTrademarkAttribute)attribute).Trademark);
					}  else {
						switch (attribute.GetType().FullName) {
							case "PELTELOR.ElreVia.Core.Components.PlugInGuidAttribute":
								{
									// Missing properties or getters are skipped quietly; the Name
									// element bundles the Guid with the plug-in's own assembly
									// version.
									PropertyInfo guidProperty = attribute.GetType().GetProperty("Guid");
									MethodInfo guidGetter = (guidProperty != null ? guidProperty.GetGetMethod() : null);

									if (guidGetter != null) {
										writer.WriteStartElement("Name");
										Guid id = (Guid)guidGetter.Invoke(attribute, null);
										writer.WriteElementString("Guid", id.ToString());
										writer.WriteElementString("Version", assembly.GetName(false).Version.ToString());
										writer.WriteEndElement();
									}
									break;
								}

							case "PELTELOR.ElreVia.Core.Components.PlugInKeyAttribute":
								{
									PropertyInfo keyProperty = attribute.GetType().GetProperty("Key");
									MethodInfo keyGetter = (keyProperty != null ? keyProperty.GetGetMethod() : null);
									PropertyInfo flagsProperty = attribute.GetType().GetProperty("Flags");
									MethodInfo flagsGetter = (flagsProperty != null ? flagsProperty.GetGetMethod() : null);

									// Both getters must exist; the flags are joined with ";", so
									// {"a","b"} becomes "a;b", and a null array writes no
									// PlugInKeyFlag element at all.
									if (keyGetter != null && flagsGetter != null) {
										writer.WriteElementString("PlugInKey", (string)keyGetter.Invoke(attribute, null));
										string[] flags = (string[])flagsGetter.Invoke(attribute, null);
										if (flags != null) {
											writer.WriteElementString("PlugInKeyFlag", string.Join(";", flags));
										}
									}
									break;
								}

							case "PELTELOR.ElreVia.Core.Licensing.LicenseProtectionAttribute":
								{
									PropertyInfo dataProperty = attribute.GetType().GetProperty("Data");
									MethodInfo dataGetter = (dataProperty != null ? dataProperty.GetGetMethod() : null);

									if (dataGetter != null) {
										// The wrapper element is written even when the array is
										// null, leaving it empty; otherwise each string becomes
										// its own Data child.
										writer.WriteStartElement("LicenseProtectionData");
										string[] asLicenseData = (string[])dataGetter.Invoke(attribute, null);
										if (asLicenseData != null) {
											foreach (string stData in asLicenseData) {
												writer.WriteElementString("Data", stData);
											}
										}
										writer.WriteEndElement();
									}
									break;
								}

							case "PELTELOR.ElreVia.Core.Licensing.AlternativeLicenseProtectionAttribute":
								{
									PropertyInfo dataProperty = attribute.GetType().GetProperty("Data");
									MethodInfo dataGetter = (dataProperty != null ? dataProperty.GetGetMethod() : null);

									if (dataGetter != null) {
										// Same shape as the previous case, under a different
										// wrapper element name.
										writer.WriteStartElement("AlternativeLicenseProtectionData");
										string[] asLicenseData = (string[])dataGetter.Invoke(attribute, null);
										if (asLicenseData != null) {
											foreach (string stData in asLicenseData) {
												writer.WriteElementString("Data", stData);
											}
										}
										writer.WriteEndElement();
									}
									break;
								}

							case "PELTELOR.ElreVia.Core.Components.PlugInLayerAttribute":
								{
									PropertyInfo propertyAutomationPlatformLayer = attribute.GetType().GetProperty("AutomationPlatformLayer");
									MethodInfo getterAutomationPlatformLayer = (propertyAutomationPlatformLayer != null ? propertyAutomationPlatformLayer.GetGetMethod() : null);
									if (getterAutomationPlatformLayer != null) {
										// The property value is written with ToString, so an enum
										// value appears by its member name.
										writer.WriteElementString("AutomationPlatformLayer", getterAutomationPlatformLayer.Invoke(attribute, null).ToString()); 
									}
									break;
								}
						}
					}
				}
			}

			// Look for license agreements
			string stLicenseAgreementResourceName = FindLicenseAgreementResourceName(assembly, arrAttributes);
			// The resource name comes from the attribute list read above, with a fallback to a
			// matching manifest resource; no element is written when neither is found.
			if (stLicenseAgreementResourceName != null) {
				writer.WriteElementString("LicenseAgreementResourceName", stLicenseAgreementResourceName);
			}

			string stAlternativeLicenseTextResourceName;
			string stAlternativeLicenseTextResourceIdentifier;
			// Both elements are written together, only when a matching attribute with both getters
			// was found.
			if (FindAlternativeLicenseText(assembly, arrAttributes, out stAlternativeLicenseTextResourceName, out stAlternativeLicenseTextResourceIdentifier)) {
				writer.WriteElementString("AlternativeLicenseInformationTextResourceName", stAlternativeLicenseTextResourceName);
				writer.WriteElementString("AlternativeLicenseInformationTextResourceIdentifier", stAlternativeLicenseTextResourceIdentifier);
			}

			// Now dump type info
			writer.WriteStartElement("TypeInfos");
			// A failing GetTypes abandons the whole list for the plug-in, while elements already
			// written stay; passing false means only types that carry a TypeGuid are written.
			try {
				foreach (Type type in assembly.GetTypes()) {
					DumpTypeInfo(type, false, writer);
				}
			} catch (Exception ex) {
				logentries.AddError("Exception while loading type information of assembly '" + assembly.FullName + "': " + GetExceptionText(ex));
			}
			writer.WriteEndElement();

			// print files that are used, but not referenced
			var disturbingFiles = PrintRelatedFiles(writer, assembly, logentries, true);

			// Now dump type info from referenced inteface components
			List<AssemblyName> todoAssemblyNames = new List<AssemblyName>(assembly.GetReferencedAssemblies());
			// Pending names are taken from the front and new ones appended at the end, so the
			// reference graph is walked breadth-first; the returned set of related files is used
			// below to skip references stored at those paths.
			Dictionary<AssemblyName, Assembly> dicReferencedAssemblies = new Dictionary<AssemblyName, Assembly>(new AssemblyNameEqualityComparer());
			List<AssemblyName> todoSystemAssemblyNames = new List<AssemblyName>();

			while (todoAssemblyNames.Count > 0) {
				AssemblyName assemblyName = todoAssemblyNames[0];
				todoAssemblyNames.RemoveAt(0);

				// Names that were skipped with continue are never put into the dictionary, so they
				// are loaded and checked again each time they are referenced.
				if (!dicReferencedAssemblies.ContainsKey(assemblyName)) {
					try {
						byte[] assemblyPubToken = assemblyName.GetPublicKeyToken();
						// Only references without a public key token are loaded and followed here;
						// strong-named ones are queued for the second pass when
						// IsNoFrameworkKeyToken accepts their token, and are otherwise dropped.
						if (assemblyPubToken == null || assemblyPubToken.Length == 0) {
							// may be an interface component or an arbitrary component. Both cases are not allowed

							// however: in case of a Pocket PC assembly, the attribute does not get lost!
							// Instead, the assembly's PubKeyToken is 00000...0. Should this happen, an exception is thrown.

							Assembly referencedAssembly = Assembly.Load(assemblyName);
							// From here on the key is the identity of the loaded assembly rather
							// than the requested name.
							assemblyName = referencedAssembly.GetName();

							// ignore related assemblies
							if (disturbingFiles.Contains(referencedAssembly.Location)) {
								continue;
							}

							// A reference cycle back to the plug-in itself would otherwise list
							// the plug-in as its own component.
							if (referencedAssembly.FullName == assembly.FullName) {
								continue;
							}

							object[] arrRefAttributes = referencedAssembly.GetCustomAttributes(false);
							if (arrRefAttributes != null) {
								foreach (object attribute in arrRefAttributes) {
									// Referencing an assembly that itself carries the plug-in Guid
									// marker is reported as a reference check problem, yet the
									// assembly is still recorded and followed.
									if (attribute.GetType().FullName == "PELTELOR.ElreVia.Core.Components.PlugInGuidAttribute") {
										logentries.AddReferenceCheckProblem("Plug-in component '" + referencedAssembly.FullName + "' is directly referenced. This is not allowed!");
									}
								}
							}

							// CodeBase is set on the dictionary key, so the key also carries the
							// file that was actually loaded.
							assemblyName.CodeBase = referencedAssembly.Location;
							dicReferencedAssemblies[assemblyName] = referencedAssembly;

							foreach (AssemblyName referencedAssemblyName in referencedAssembly.GetReferencedAssemblies()) {
								todoAssemblyNames.Add(referencedAssemblyName);
							}
						} else {
							if (IsNoFrameworkKeyToken(assemblyPubToken)) {
								todoSystemAssemblyNames.Add(assemblyName);
							}
						}
					} catch (FormatException) {
					} catch (Exception ex) {
						// Load failures are logged as reference check problems and also listed
						// under FailedDependencies.
						string stExceptionText = GetExceptionText(ex);
						logentries.AddReferenceCheckProblem("Exception while loading assembly '" + assemblyName.FullName + "': '" + stExceptionText + "'");
						dicErrors[assemblyName.FullName] = stExceptionText;
					}
				}
			}

			// first: print interface components
			writer.WriteStartElement("InterfaceComponents");
			// Each component gets Name, Codebase, RuntimeVersion and a TypeInfos list in which
			// every type is written, since interface components do not need a TypeGuid.
			foreach (var kvp in dicReferencedAssemblies) {
				writer.WriteStartElement("InterfaceComponent");
				writer.WriteElementString("Name", kvp.Key.FullName);
				writer.WriteElementString("Codebase", kvp.Value.Location);
				writer.WriteElementString("RuntimeVersion", kvp.Value.ImageRuntimeVersion);

				writer.WriteStartElement("TypeInfos");
				try {
					foreach (Type type in kvp.Value.GetTypes()) {
						// The per-type try lets the remaining types still be written after one
						// fails.
						try {
							DumpTypeInfo(type, true, writer);
						} catch (Exception ex) {
							logentries.AddError("Exception while dumping type info of type '" + type.AssemblyQualifiedName + "': '" + ex.Message + "'");
							// Later failures of the same assembly overwrite this entry, so only
							// the last message survives.
							dicErrors[kvp.Key.FullName] = ex.Message;
						}
					}
				} catch (Exception ex) {
					string stExceptionText = GetExceptionText(ex);
					logentries.AddError("Exception while dumping type info of assembly '" + kvp.Key.FullName + "': '" + stExceptionText + "'");
					dicErrors[kvp.Key.FullName] = stExceptionText;
				}
				writer.WriteEndElement();

				// print files that are used, but not referenced
				PrintRelatedFiles(writer, kvp.Value, logentries, false);

				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			// second: print GAC components
			Dictionary<AssemblyName, Assembly> dicSystemAssemblies = new Dictionary<AssemblyName, Assembly>(new AssemblyNameEqualityComparer());

			// Taking names from the end makes this second pass depth-first; the dictionary guards
			// against repeats.
			while (todoSystemAssemblyNames.Count > 0) {
				AssemblyName assemblyName = todoSystemAssemblyNames[todoSystemAssemblyNames.Count - 1];
				todoSystemAssemblyNames.RemoveAt(todoSystemAssemblyNames.Count - 1);

				if (dicSystemAssemblies.ContainsKey(assemblyName)) {
					continue;
				}

				// try to find assembly
				Assembly assemblyLoaded = null;
				// Each existing candidate file is loaded reflection-only and accepted only when
				// both its full name and its actual location match the probed path; otherwise
				// probing continues with the next candidate.
				IList<string> probingPathes = CreateProbingPathes(assembly, assemblyName, gacSearchPath);
				foreach (string fileName in probingPathes) {
					if (AuthFile.Exists(fileName)) {
						Assembly assemblyFromFile = null;
						try {
							assemblyFromFile = Assembly.ReflectionOnlyLoadFrom(fileName);
							if (assemblyFromFile.FullName == assemblyName.FullName) {
								// found it!
								if (fileName != assemblyFromFile.Location) {
									logentries.AddWarning("Location mismatch " + fileName + " vs. " + assemblyFromFile.Location + " while probing for GAC assembly " + assemblyName.FullName);
									continue;
								}
								assemblyLoaded = assemblyFromFile;
								break;
							} else {
								logentries.AddWarning("Skipped mismatching assembly " + assemblyFromFile.FullName + " at location " + fileName + " while probing for GAC assembly " + assemblyName.FullName);
							}
						} catch (Exception ex) {
							string stExceptionText = GetExceptionText(ex);
							logentries.AddWarning("Exception while probing assembly at " + fileName + " for GAC assembly " + assemblyName.FullName + ": " + stExceptionText);
							// A failed probe leaves the search open for the remaining candidates.
							assemblyLoaded = null;
						}
					}
				}

				// When probing finds nothing, a normal Assembly.Load is tried. Success is logged
				// as a warning and remembered in gacAssemblies, failure as a reference check
				// problem; in both cases the assembly appears under FailedDependencies, with
				// FoundInGac telling the two apart.
				if (assemblyLoaded == null) {
					// what a pity - let's try it via Assembly.Load
					var stFinalProblemDescription = "Did not find any matching assembly in the search path while searching for " + assemblyName.FullName + ".";
					try {
						assemblyLoaded = Assembly.Load(assemblyName.FullName);

						// okay, working on a systems might sound strange, but it's right:
						// there are cases where assemblies are stored neither in the GAC path nor the GAC itself. They are
						// part of the OS though, therefore Assembly.Load should find it.
						stFinalProblemDescription += " However, the Assembly was found in the Global Assembly Cache.";

						gacAssemblies.Add(assemblyName.FullName);
						logentries.AddWarning(stFinalProblemDescription);
					} catch {
						// no, we didn't succeed - a reference check problem
						logentries.AddReferenceCheckProblem(stFinalProblemDescription);
					}
					dicErrors[assemblyName.FullName] = stFinalProblemDescription;
				}

				// An assembly stored at one of the plug-in's related-file paths is not listed, and
				// its references are not followed.
				if (assemblyLoaded != null && !disturbingFiles.Contains(assemblyLoaded.Location)) {
					// now: findout if we need to load referenced assemblies
					foreach (AssemblyName referencedName in assemblyLoaded.GetReferencedAssemblies()) {
						// Only strong-named references whose token passes IsNoFrameworkKeyToken
						// are followed further; tokenless references of these assemblies are
						// ignored.
						if (!dicSystemAssemblies.ContainsKey(referencedName)) {
							byte[] assemblyPubToken = referencedName.GetPublicKeyToken();
							if (assemblyPubToken != null && assemblyPubToken.Length > 0 && IsNoFrameworkKeyToken(assemblyPubToken)) {
								todoSystemAssemblyNames.Add(referencedName);
							}
						}
					}
					dicSystemAssemblies[assemblyName] = assemblyLoaded;
				}
			}

			// Lists each dependency found in the second pass with its resolved file and its
			// modules, linked resources and satellite assemblies.
			writer.WriteStartElement("GacComponents");
			foreach (var kvp in dicSystemAssemblies) {
				writer.WriteStartElement("GacComponent");
				writer.WriteElementString("Name", kvp.Key.FullName);
				writer.WriteElementString("Codebase", kvp.Value.Location);
				PrintRelatedFiles(writer, kvp.Value, logentries, false);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();


			// Now dump information about license agreement resources
			writer.WriteStartElement("DependentLicenseAgreementResourceInfos");
			// The second-pass assemblies come first, then the interface components; the
			// attribute-data overload is used because custom attribute data can also be read from
			// reflection-only loads.
			foreach (var kvp in dicSystemAssemblies.Concat(dicReferencedAssemblies)) {
				Assembly assemblyReference = kvp.Value;

				string stAssemblyLicenseAgreementResourceName = FindLicenseAgreementResourceName(assemblyReference);
				// A null or empty name writes nothing for that assembly.
				if (!string.IsNullOrEmpty(stAssemblyLicenseAgreementResourceName)) {
					writer.WriteStartElement("LicenseAgreementResourceInfo");
					writer.WriteAttributeString("AssemblyName", assemblyReference.FullName);
					writer.WriteAttributeString("LicenseAgreementResourceName", stAssemblyLicenseAgreementResourceName);
					writer.WriteEndElement();
				}
			}
			writer.WriteEndElement();

			// dump log entries
			writer.WriteStartElement("LogEntries");
			// The type attribute is the entry type's ToString text, and the message becomes the
			// element's text.
			foreach (LogEntry logEntry in logentries) {
				writer.WriteStartElement("LogEntry");
				writer.WriteAttributeString("type", logEntry.Type.ToString());
				writer.WriteString(logEntry.Text);
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			// dump all dependencies, that could not be determined
			writer.WriteStartElement("FailedDependencies");
			// FoundInGac is written as "True" or "False" through bool.ToString.
			foreach (string stAssemblyName in dicErrors.Keys) {
				writer.WriteStartElement("FailedDependency");
				writer.WriteElementString("Name", stAssemblyName);
				writer.WriteElementString("Cause", dicErrors[stAssemblyName]);
				writer.WriteElementString("FoundInGac", gacAssemblies.Contains(stAssemblyName).ToString());
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			// Closes PlugInInformation; every earlier start element has been closed by this point.
			writer.WriteEndElement();
		}

		/// <summary>
		/// Both out values start as empty strings and stay that way when false is returned. The
		/// first matching attribute that has both getters wins, while a matching attribute missing
		/// a getter is passed over and the search goes on.
		/// </summary>
		private static bool FindAlternativeLicenseText(Assembly assembly, object[] attrs, out string stAlternativeLicenseTextResourceName, out string stAlternativeLicenseTextResourceIdentifier)
		{
			stAlternativeLicenseTextResourceIdentifier = stAlternativeLicenseTextResourceName = string.Empty;
			if (attrs != null) {
				foreach (object attribute in attrs) {
					if (attribute.GetType().FullName == "PELTELOR.ElreVia.Core.Components.AlternativeLicenseInformationTextAttribute") {
						PropertyInfo resourceNameProperty = attribute.GetType().GetProperty("ResourceName");
						PropertyInfo resourceIdentifierProperty = attribute.GetType().GetProperty("ResourceIdentifier");
						MethodInfo resourceNameGetter = resourceNameProperty?.GetGetMethod();
						MethodInfo resourceIdentifierGetter = resourceIdentifierProperty?.GetGetMethod();

						if (resourceNameGetter != null && resourceIdentifierGetter != null) {
							stAlternativeLicenseTextResourceName = (string)resourceNameGetter.Invoke(attribute, null);
							stAlternativeLicenseTextResourceIdentifier = (string)resourceIdentifierGetter.Invoke(attribute, null);
							return true;
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Reads the attribute's first constructor argument from custom attribute data; if none is
		/// a string, it falls back to the first manifest resource name ending in
		/// ".PELTELOR_About_License.txt", compared without case.
		/// </summary>
		private static string FindLicenseAgreementResourceName(Assembly assembly)
		{
			var attributesData = assembly.GetCustomAttributesData();
			if (attributesData == null) {
				return null;
			}

			foreach (var attributeData in attributesData) {
				if (attributeData.Constructor.DeclaringType.FullName == "PELTELOR.ElreVia.Core.Components.LicenseAgreementResourceNameAttribute") {
					// look for string parameter
					var ctorArgs = attributeData.ConstructorArguments;
					if (ctorArgs != null && ctorArgs.Count > 0) {
						var firstArg = ctorArgs[0];
						var resourceName = firstArg.Value as string;

						if (resourceName != null) {
							return resourceName;
						}
					}
				}
			}

			// Resource order is whatever GetManifestResourceNames returns, so with several matches
			// the first one listed is used.
			foreach (string stResourceName in assembly.GetManifestResourceNames()) {
				if (stResourceName.EndsWith(".PELTELOR_About_License.txt", StringComparison.OrdinalIgnoreCase)) {
					return stResourceName;
				}
			}

			return null;
		}

		/// <summary>
		/// Unlike the overload above, this one reads a ResourceName property from attribute
		/// instances; once such a getter exists its result is returned as is, even null, without
		/// checking resources.
		/// </summary>
		private static string FindLicenseAgreementResourceName(Assembly assembly, object[] attrs)
		{
			if (attrs != null) {
				foreach (object attribute in attrs) {
					if (attribute.GetType().FullName == "PELTELOR.ElreVia.Core.Components.LicenseAgreementResourceNameAttribute") {
						PropertyInfo resourceNameProperty = attribute.GetType().GetProperty("ResourceName");
						MethodInfo resourceNameGetter = (resourceNameProperty != null ? resourceNameProperty.GetGetMethod() : null);

						if (resourceNameGetter != null) {
							return (string)resourceNameGetter.Invoke(attribute, null);
						}
					}
				}
			}
			foreach (string stResourceName in assembly.GetManifestResourceNames()) {
				if (stResourceName.EndsWith(".PELTELOR_About_License.txt", StringComparison.OrdinalIgnoreCase)) {
					return stResourceName;
				}
			}
			return null;
		}

		/// <summary>
		/// Writes a RelatedFiles element and returns the full paths, compared without case, of the
		/// files listed by the additional-references attribute. Modules and linked resources
		/// already in that set are not written a second time.
		/// </summary>
		private static Set<string> PrintRelatedFiles(XmlWriter writer, Assembly assembly, LogEntryList logentries, bool bRelatedFiles)
		{
			string stDir = Path.GetDirectoryName(assembly.Location);

			writer.WriteStartElement("RelatedFiles");

			var files = new Set<string>(StringComparer.OrdinalIgnoreCase);
			// Only the plug-in itself is scanned for the attribute; components and dependencies
			// pass false.
			if (bRelatedFiles) {
				object[] attribs = assembly.GetCustomAttributes(false);
				foreach (object attrib in attribs) {
					try {
						if (attrib.GetType().FullName != "PELTELOR.ElreVia.Core.Components.AdditionalFileReferencesAttribute") {
							continue;
						}
						// The attribute is read through dynamic binding, so a missing
						// ReferencedFiles, UsePatternMatching or Optional member throws at run
						// time and is logged by the outer catch for that attribute.
						dynamic additionalReferences = attrib;
						IList<string> referencedFiles = additionalReferences.ReferencedFiles;
						bool bUsePatternMatching = additionalReferences.UsePatternMatching;
						bool optional = additionalReferences.Optional;
						foreach (string stReferencedFile in referencedFiles) {
							// Each entry has its own try, so one bad entry does not stop the rest.
							try {
								// Entries must be relative to the assembly's directory; a rooted
								// path is logged and skipped.
								if (Path.IsPathRooted(stReferencedFile)) {
									logentries.AddError(string.Format("While checking the additional references for Assembly {0}, the absolute path '{1}' was found, only relative pathes are allowed.", assembly.Location, stReferencedFile));
									continue;
								}

								if (bUsePatternMatching) {
									// Matches come back as full paths and are written relative to
									// the assembly's directory.
									IList<string> matchings = GetFilesRecursively(stDir, stReferencedFile);
									foreach (string stFile in matchings) {
										files.Add(stFile);
										string stRelativePath = GetRelativePath(stDir, stFile);

										writer.WriteElementString("LinkedResource", stRelativePath);
									}

									// An empty match is an error only for entries not marked
									// optional.
									if (matchings.Count == 0 && !optional) {
										logentries.AddError(string.Format("While checking the additional references for Assembly {0}, the wildcard '{1}' did not match any files.", assembly.Location, stReferencedFile));
									}

								} else {
									string stFile = Path.Combine(stDir, stReferencedFile);
									if (AuthFile.Exists(stFile)) {
										files.Add(stFile);
										// In this branch the entry is written exactly as given in
										// the attribute, not recomputed from the full path.
										writer.WriteElementString("LinkedResource", stReferencedFile);
									} else if (!optional) {
										logentries.AddError(string.Format("While checking the additional references for Assembly {0}, the reference '{1}' was not found at '{2}'.", assembly.Location, stReferencedFile, stFile));
									}
								}
							} catch (Exception ex) {
								logentries.AddError(string.Format("Exception {0} while trying to check additional reference '{1}' of assembly '{2}'", ex.Message, stReferencedFile, assembly.Location));
							}
						}
					} catch (Exception ex) {
						logentries.AddError(string.Format("Exception {0} while trying to check additional references of {1}", ex.Message, assembly.Location));
					}
				}
			}

			// print modules (that aren't the assembly)
			foreach (Module module in assembly.GetModules(true)) {
				// GetModules(true) also returns resource modules; the manifest module, whose path
				// equals the assembly location, is left out.
				if (module.FullyQualifiedName != assembly.Location && !files.Contains(module.FullyQualifiedName)) {
					// if the assembly is physically stored somewhere else, it is not added in the manifest
					string stRelativePath = GetRelativePath(stDir, module.FullyQualifiedName);
					writer.WriteElementString("ModuleFile", stRelativePath);
				}
			}

			// print linked resource files
			foreach (string stResourceName in assembly.GetManifestResourceNames()) {
				ManifestResourceInfo info = assembly.GetManifestResourceInfo(stResourceName);

				// if is is stored in a different file and it wasn't already told...
				if (!info.ResourceLocation.HasFlag(ResourceLocation.Embedded) && !files.Contains(Path.Combine(stDir, info.FileName))) {
					string stRelativePath = info.FileName;
					writer.WriteElementString("LinkedResource", stRelativePath);
				}
			}

			// tell satellite assemblies
			CultureInfo[] cultures = CultureInfo.GetCultures(CultureTypes.AllCultures);
			// Example: for "Foo.dll" each satellite is looked for as "<culture>\Foo.resources.dll"
			// under the assembly's directory.
			string stResourceFileName = Path.ChangeExtension(Path.GetFileName(assembly.Location), ".resources.dll");

			foreach (CultureInfo culture in cultures) {
				// The invariant culture has an empty name and would make the probe look straight
				// in the assembly's own folder.
				if (string.IsNullOrEmpty(culture.Name)) continue;
				string stFile = Path.Combine(stDir, culture.Name, stResourceFileName);

				if (AuthFile.Exists(stFile)) {
					try {
						// Loading reflection-only only confirms that the file is a readable
						// assembly; a file that fails is logged as a warning and left off the
						// list.
						Assembly ass = Assembly.ReflectionOnlyLoadFrom(stFile);
						string stRelativePath = GetRelativePath(stDir, ass.Location);
						writer.WriteElementString("SatelliteAssembly", stRelativePath);
					} catch (Exception ex) {
						logentries.AddWarning(string.Format("Exception {0} while trying to load satellite assembly {1}", ex.Message, stFile));
					}
				}
			}

			writer.WriteEndElement();
			return files;
		}


		/// <summary>
		/// Serves both resolve events with the same lookup order: exact full name in the shared
		/// cache, then a file named after the simple name in PrivateBinPath, then probing paths
		/// built from BaseAssembly. The reflection-only handler also tries ReflectionOnlyLoad last,
		/// and returning null lets the runtime report the failure.
		/// </summary>
		private class AssemblyReferenceResolver
		{
			private readonly string[] _gacSearchPathes;
			private readonly Dictionary<string, Assembly> _loadedAssemblies;
			private Dictionary<string, Assembly> _loadedReflectionAssemblies;
			internal Assembly BaseAssembly;

			internal AssemblyReferenceResolver(string[] gacSearchPathes, Dictionary<string, Assembly> loadedAssemblies, Dictionary<string, Assembly> loadedReflectionAssemblies)
			{
				_gacSearchPathes = gacSearchPathes;
				_loadedAssemblies = loadedAssemblies;
				_loadedReflectionAssemblies = loadedReflectionAssemblies;
			}

			internal Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
			{
				Assembly asm;
				// The cache hit requires the requested display name to equal the loaded assembly's
				// full name exactly.
				_loadedAssemblies.TryGetValue(args.Name, out asm);
				if (asm != null) {
					return asm;
				}

				try {
					string dir = AppDomain.CurrentDomain.SetupInformation.PrivateBinPath;
					string base_asm_file = args.Name.Split(',')[0] + ".dll";
					string file = Path.Combine(dir, base_asm_file);
					if (AuthFile.Exists(file)) {
						return Assembly.LoadFile(file);
					}
				} catch {
				}

				if (BaseAssembly != null) {
					// In this step a candidate is returned only when its full name equals the
					// requested name, so a different version found first is passed over.
					foreach (string probing_path in CreateProbingPathes(BaseAssembly, new AssemblyName(args.Name), _gacSearchPathes)) {
						try {
							if (AuthFile.Exists(probing_path)) {
								Assembly asmFromFile = Assembly.LoadFile(probing_path);
								if (asmFromFile.FullName == args.Name) {
									return asmFromFile;
								}
							}
						} catch {
						}
					}
				}
				return null;
			}

			internal Assembly OnReflectionOnlyAssemblyResolve(object sender, ResolveEventArgs args)
			{
				Assembly asm;
				_loadedReflectionAssemblies.TryGetValue(args.Name, out asm);
				if (asm != null) {
					return asm;
				}

				try {
					string dir = AppDomain.CurrentDomain.SetupInformation.PrivateBinPath;
					string base_asm_file = args.Name.Split(',')[0] + ".dll";
					string file = Path.Combine(dir, base_asm_file);
					if (AuthFile.Exists(file)) {
						return Assembly.ReflectionOnlyLoadFrom(file);
					}
				} catch {
				}

				if (BaseAssembly != null) {
					foreach (string probing_path in CreateProbingPathes(BaseAssembly, new AssemblyName(args.Name), _gacSearchPathes)) {
						try {
							if (AuthFile.Exists(probing_path)) {
								Assembly asmFromFile = Assembly.ReflectionOnlyLoadFrom(probing_path);
								if (asmFromFile.FullName == args.Name) {
									return asmFromFile;
								}
							}
						} catch {
						}
					}
				}

				try {
					// As a last resort the runtime's own reflection-only loading is tried with the
					// display name.
					return Assembly.ReflectionOnlyLoad(args.Name);
				} catch {
				}

				return null;
			}
		}

		/// <summary>
		/// Splits the relative pattern on both separator characters; every segment except the last
		/// matches directory names and the last one matches file names.
		/// </summary>
		private static IList<string> GetFilesRecursively(string stBaseDir, string referencedFile)
		{
			string[] parts = referencedFile.Split(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

			if (parts.Length == 0) {
				return new string[0];
			}

			LList<string> result = new LList<string>();
			GetFilesRecursively(stBaseDir, parts, 0, result);
			return result;
		}

		/// <summary>
		/// A "**" segment is passed to GetDirectories, which treats it like "*", and after each
		/// match it is also applied again one level deeper. Example: "sub\**\*.xml" finds XML files
		/// one or more folders below "sub", but not files directly in "sub".
		/// </summary>
		private static void GetFilesRecursively(string stBaseDir, string[] patternParts, int level, LList<string> result)
		{
			int nextLevel = level + 1;
			string pattern = patternParts[level];
			if (nextLevel == patternParts.Length) {
				string[] files = Directory.GetFiles(stBaseDir, pattern, SearchOption.TopDirectoryOnly);
				result.AddRange(files);
				return;
			}

			foreach (string dir in Directory.GetDirectories(stBaseDir, pattern, SearchOption.TopDirectoryOnly)) {
				string stFullDir = Path.Combine(stBaseDir, dir);
				// First the remaining segments are matched inside this directory; for "**" the
				// same segment is then applied again inside it.
				GetFilesRecursively(stFullDir, patternParts, nextLevel, result);
				if (pattern == "**") {
					GetFilesRecursively(stFullDir, patternParts, level, result); // continue with the same pattern
				}
			}
		}

		/// <summary>
		/// Candidate paths in search order: the base assembly's folder as Name.dll, then
		/// Name\Version\Name.dll, then that versioned path under "GAC Binaries" four levels up,
		/// then for each search folder the plain and versioned forms and, when there is a token,
		/// GAC_MSIL, GAC_32 and GAC_64 subfolders named "&lt;version&gt;__&lt;token&gt;".
		/// </summary>
		private static IList<string> CreateProbingPathes(Assembly baseAssembly, AssemblyName candidate, string[] gacSearchPath)
		{
			string stDir = Path.GetDirectoryName(baseAssembly.Location);
			string fileName = candidate.Name + ".dll";
			string versionedFileName = Path.Combine(candidate.Name, candidate.Version.ToString(), fileName);

			string token = GetPublicKeyToken(candidate.GetPublicKeyToken());

			// The capacity matches the count added below; with two search folders and a token it
			// is 3 + 5 * 2 = 13.
			List<string> ret = new List<string>(3 + (string.IsNullOrEmpty(token) ? 2 : 5) * (gacSearchPath == null ? 0 : gacSearchPath.Length));
			ret.Add(Path.GetFullPath(Path.Combine(stDir, fileName)));
			ret.Add(Path.GetFullPath(Path.Combine(stDir, versionedFileName)));

			// ELREVIA Automation Alliance
			ret.Add(Path.GetFullPath(Path.Combine(stDir, @"..\..\..\..\GAC Binaries\", versionedFileName)));

			// Relative search folders are combined with the base assembly's folder and then
			// normalised by GetFullPath.
			if (gacSearchPath != null) {
				foreach (string searchRelPath in gacSearchPath) {
					ret.Add(Path.GetFullPath(Path.Combine(stDir, searchRelPath, fileName)));
					ret.Add(Path.GetFullPath(Path.Combine(stDir, searchRelPath, versionedFileName)));
					if (!string.IsNullOrEmpty(token)) {
						// seems to be a framework assembly
						ret.Add(Path.GetFullPath(Path.Combine(stDir, searchRelPath, @"GAC_MSIL", candidate.Name, candidate.Version.ToString() + "__" + token, fileName)));
						ret.Add(Path.GetFullPath(Path.Combine(stDir, searchRelPath, @"GAC_32", candidate.Name, candidate.Version.ToString() + "__" + token, fileName)));
						ret.Add(Path.GetFullPath(Path.Combine(stDir, searchRelPath, @"GAC_64", candidate.Name, candidate.Version.ToString() + "__" + token, fileName)));
					}
				}
			}

			return ret;
		}

		/// <summary>
		/// Formats each byte as two lowercase hex digits, so {0x0A, 0xFF} gives "0aff"; a null or
		/// empty token gives an empty string.
		/// </summary>
		private static string GetPublicKeyToken(byte[] publicKeyToken)
		{
			string token = string.Empty;
			if (publicKeyToken != null) {
				for (int i = 0; i < publicKeyToken.GetLength(0); i++) {
					token += string.Format("{0:x2}", publicKeyToken[i]);
				}
			}
			return token;
		}

		/// <summary>
		/// The root is expected without a trailing separator, because one extra character is always
		/// cut; root "C:\p" and full path "C:\p\de\x.dll" give "de\x.dll", and a path outside the
		/// root throws.
		/// </summary>
		private static string GetRelativePath(string stRootPath, string stFullPath)
		{
			if (!stFullPath.StartsWith(stRootPath)) {
				throw new InvalidOperationException(string.Format("Relative path calculation: {0} is no subpath of {1}", stFullPath, stRootPath));
			}

			return stFullPath.Substring(stRootPath.Length + 1);
		}

		/// <summary>
		/// Three fixed 8-byte tokens, compared byte by byte by IsNoFrameworkKeyToken.
		/// </summary>
		private static readonly byte[] PUBLIC_KEY_TOKEN_1 = new byte[] { 183, 122, 92, 86, 25, 52, 224, 137 };
		private static readonly byte[] PUBLIC_KEY_TOKEN_2 = new byte[] { 176, 63, 95, 127, 17, 213, 10, 58 };
		private static readonly byte[] PUBLIC_KEY_TOKEN_3 = new byte[] { 49, 191, 56, 86, 173, 54, 78, 53 };

		/// <summary>
		/// True when the token equals none of the three; an empty token also gives true, so callers
		/// check its length before asking.
		/// </summary>
		private static bool IsNoFrameworkKeyToken(byte[] pkt)
		{
			return !ArrayHelper.Equals(pkt, PUBLIC_KEY_TOKEN_1)
				&& !ArrayHelper.Equals(pkt, PUBLIC_KEY_TOKEN_2)
				&& !ArrayHelper.Equals(pkt, PUBLIC_KEY_TOKEN_3)
				;
		}

		/// <summary>
		/// Returns true only for a non-empty token equal to one of the three fixed tokens.
		/// </summary>
		public static bool IsProbablyFrameworkAssembly(AssemblyName name)
		{
			byte[] pkt = name.GetPublicKeyToken();
			if (pkt == null || pkt.Length == 0) {
				// most probably an OCS library
				return false;
			}

			return !IsNoFrameworkKeyToken(pkt);			
		}

		/// <summary>
		/// Reads the TypeGuid and SystemInterface markers, skips untagged types unless they belong
		/// to an interface component (where Guid.Empty is written), adds a checksum or released
		/// enum members for interface-component types, then lists all interface names reachable
		/// through base types.
		/// </summary>
		private static void DumpTypeInfo(Type type, bool bInterfaceComponent, XmlWriter writer)
		{
			Debug.Assert(type != null);
			Debug.Assert(writer != null);

			Guid id = Guid.Empty;
			string stSystemItf = null;

			object[] arrAttributes = type.GetCustomAttributes(false);
			if (arrAttributes != null) {
				foreach (object attribute in arrAttributes) {
					switch (attribute.GetType().FullName) {
						case "PELTELOR.ElreVia.Core.Components.TypeGuidAttribute":
							{
								PropertyInfo guidProperty = attribute.GetType().GetProperty("Guid");
								MethodInfo guidGetter = (guidProperty != null ? guidProperty.GetGetMethod() : null);

								if (guidGetter != null) {
									id = (Guid)guidGetter.Invoke(attribute, null);
								}
								break;
							}

						case "PELTELOR.ElreVia.Core.Components.SystemInterfaceAttribute":
							{
								PropertyInfo systemItfProperty = attribute.GetType().GetProperty("SystemItf");
								MethodInfo systemItfGetter = (systemItfProperty != null ? systemItfProperty.GetGetMethod() : null);
								if (systemItfGetter != null) {
									stSystemItf = (string)systemItfGetter.Invoke(attribute, null);
								}
								break;
							}
					}

				}
			}

			// For the plug-in itself only tagged types are reported; interface components report
			// every type.
			if (id == Guid.Empty && !bInterfaceComponent) {
				return;
			}

			writer.WriteStartElement("TypeInformation");
			writer.WriteElementString("TypeGuid", id.ToString());
			writer.WriteElementString("TypeName", type.FullName);
			if (stSystemItf != null) {
				writer.WriteElementString("SystemItf", stSystemItf);
			}

			if (bInterfaceComponent) {
				// always write checksums for interface components

				// checksumming - remember to change the same function in the loader, too!
				if (type.IsInterface) {
					// The branch order matters: delegates are classes, so they must be caught
					// before the class branch, and enums never reach the class branch because
					// IsStruct excludes them.
					try {
						int? itfChecksum = CalculateItfChecksum(type);
						if (itfChecksum != null) {
							writer.WriteStartElement("Checksum");
							writer.WriteAttributeString("kind", "Interface");
							writer.WriteString(itfChecksum.Value.ToString(CultureInfo.InvariantCulture));
							writer.WriteEndElement();
						}
					} catch {
						// Closing TypeInformation before rethrowing keeps the XML balanced, so the
						// caller's per-type catch can log the failure and go on with the next
						// type.
						writer.WriteEndElement();
						throw;
					}
				} else if (typeof(Delegate).IsAssignableFrom(type)) {
					try {
						int? nDelegateChecksum = CalculateDelegateChecksum(type);
						if (nDelegateChecksum != null) {
							writer.WriteStartElement("Checksum");
							writer.WriteAttributeString("kind", "Delegate");
							writer.WriteString(nDelegateChecksum.Value.ToString(CultureInfo.InvariantCulture));
							writer.WriteEndElement();
						}
					} catch {
						writer.WriteEndElement();
						throw;
					}
				} else if (type.IsClass || IsStruct(type)) {
					try {
						string[] asMembers = CalculateClassChecksum(type);
						if (asMembers != null) {
							writer.WriteStartElement("Checksum");
							writer.WriteAttributeString("kind", "Class");
							writer.WriteString(string.Join(";", asMembers));
							writer.WriteEndElement();
						}
					} catch {
						writer.WriteEndElement();
						throw;
					}
				} else if (type.IsEnum) {
					// Only enum fields that carry the released marker are listed;
					// GetRawConstantValue also works on reflection-only types, and a member Red =
					// 1 is written with Value "1".
					writer.WriteStartElement("ReleasedEnumMembers");
					foreach (string member in type.GetEnumNames()) {
						FieldInfo memberInfo = type.GetField(member);
						if (IsEnumMemberReleased(memberInfo)) {
							object rawValue = memberInfo.GetRawConstantValue();
							writer.WriteStartElement("EnumMember");
							writer.WriteAttributeString("Name", member);
							writer.WriteAttributeString("Value", rawValue.ToString());
							writer.WriteEndElement();
						}
					}
					writer.WriteEndElement();
				}
			}

			writer.WriteStartElement("ItfTypes");
			// The dictionary keys remove duplicates, because a type's interfaces are reached again
			// through its base types and through interfaces that extend other interfaces.
			Dictionary<string, object> dicItfTypes = new Dictionary<string, object>();

			Stack<Type> todoItfTypes = new Stack<Type>();
			todoItfTypes.Push(type);

			// The stack walks the base-type chain and each interface's own interfaces until
			// nothing new is pushed.
			while (todoItfTypes.Count > 0) {
				Type t = todoItfTypes.Pop();
				if (t.BaseType != null) {
					todoItfTypes.Push(t.BaseType);
				}
				foreach (Type itfType in t.GetInterfaces()) {
					string stName = itfType.FullName;
					if (stName == null) {
						// FullName can be null; using ToString instead causes problems further up the call chain
						stName = $"{itfType.Namespace}.{itfType.Name}";
					}
					dicItfTypes[stName] = null;
					todoItfTypes.Push(itfType);
				}
			}

			foreach (string stItfType in dicItfTypes.Keys) {
				writer.WriteElementString("ItfType", stItfType);
			}
			writer.WriteEndElement();

			writer.WriteEndElement();
		}


		/// <summary>
		/// Null unless the interface carries the released marker. Otherwise inherited interfaces
		/// and own members are turned into "interface: ..." and "member: ..." lines, sorted so the
		/// order of metadata does not change the result, joined with newlines and hashed.
		/// </summary>
		private static int? CalculateItfChecksum(Type type)
		{
			Debug.Assert(type != null);
			if (!type.IsInterface) return null;

			// released interface?
			if (!IsItfReleased(type)) {
				return null;
			}

			// calculate checksum
			List<string> details = new List<string>();

			Type[] itfs = type.GetInterfaces();
			MemberInfo[] members = type.GetMembers();

			if (itfs != null) {
				foreach (Type itf in itfs) {
					details.Add(string.Format("interface: {0}", itf.ToString()));
				}
			}
			if (members != null) {
				foreach (MemberInfo member in members) {
					details.Add(string.Format("member: {0}", GetMemberString(member)));
				}
			}

			// Sorting makes the value independent of the order in which reflection returns
			// members.
			details.Sort();

			StringBuilder joined = new StringBuilder();
			foreach (string line in details) {
				joined.AppendLine(line);
			}

			return joined.ToString().GetHashCode();
		}

		private static int? CalculateDelegateChecksum(Type type)
		{
			Debug.Assert(type != null);
			if (!typeof(Delegate).IsAssignableFrom(type)) return null;
			// Only released delegates get a checksum, and it is the hash of the Invoke method's
			// member string, so only the delegate's signature contributes.
			if (!IsDelegateReleased(type)) {
				return null;
			}

			// calculate checksum
			return GetMemberString(type.GetMethod("Invoke")).GetHashCode();
		}

		/// <summary>
		/// Null unless the class or struct carries the released marker. Otherwise public members of
		/// the type and of every base type are collected into a set, which drops repeats, and
		/// returned as strings that the caller joins with ";".
		/// </summary>
		private static string[] CalculateClassChecksum(Type type)
		{
			Debug.Assert(type != null);
			if (!type.IsClass && !IsStruct(type)) return null;

			// released class?
			if (!IsClassReleased(type)) {
				return null;
			}

			// calculate checksum
			LHashSet<string> details = new LHashSet<string>();

			for (Type currentType = type; currentType != null; currentType = currentType.BaseType) {
				MemberInfo[] members = currentType.GetMembers();
				if (members != null) {
					foreach (MemberInfo member in members) {
						details.Add(string.Format("member: {0}", GetMemberString(member)));
					}
				}
			}

			string[] result = new string[details.Count];
			details.CopyTo(result);
			return result;
		}

		/// <summary>
		/// Example: DateTime counts as a struct, while int (primitive) and any enum do not.
		/// </summary>
		private static bool IsStruct(Type type)
		{
			return type.IsValueType && !type.IsEnum && !type.IsPrimitive;
		}

		/// <summary>
		/// Appends each parameter's name and its Optional and DefaultParameterValue markers to
		/// member.ToString(). Example: a method "Void Run(Int32)" with an optional parameter count
		/// defaulting to 5 gives "Void Run(Int32), count [Optional] [DefaultParameterValue=5]", so
		/// renaming a parameter also changes the checksum.
		/// </summary>
		private static string GetMemberString(MemberInfo member)
		{
			ParameterInfo[] parameters;
			if (member is ConstructorInfo) {
				parameters = ((ConstructorInfo)member).GetParameters();
			} else if (member is MethodInfo) {
				parameters = ((MethodInfo)member).GetParameters();
			} else if (member is PropertyInfo) {
				parameters = ((PropertyInfo)member).GetIndexParameters();
			} else {
				parameters = null;
			}

			StringBuilder sb = new StringBuilder(member.ToString());

			if (parameters != null && parameters.Length > 0) {
				foreach (var param in parameters) {
					sb.Append(", ");
					sb.Append(param.Name);
					object[] attributes = param.GetCustomAttributes(typeof(OptionalAttribute), false);
					if (attributes != null && attributes.Length > 0) {
						sb.Append(" [Optional]");
					}
					attributes = param.GetCustomAttributes(typeof(DefaultParameterValueAttribute), false);
					var defaultParamValue = attributes != null && attributes.Length > 0 ? attributes[0] as DefaultParameterValueAttribute : null;
					if (defaultParamValue != null) {
						sb.Append(" [DefaultParameterValue=");
						sb.Append(defaultParamValue.Value != null ? defaultParamValue.Value.ToString() : "null");
						sb.Append("]");
					}
				}
			}

			return sb.ToString();
		}

		/// <summary>
		/// The released markers are matched by full type name with inherit set to false, so only
		/// attributes declared directly on the type count.
		/// </summary>
		private static bool IsItfReleased(Type type)
		{
			Debug.Assert(type != null);
			object[] arrAttributes = type.GetCustomAttributes(false);
			if (arrAttributes != null) {
				foreach (object attribute in arrAttributes) {
					if (attribute.GetType().FullName == "PELTELOR.ElreVia.Core.Components.ReleasedInterfaceAttribute") {
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Same lookup as for interfaces, for the delegate marker.
		/// </summary>
		private static bool IsDelegateReleased(Type type)
		{
			Debug.Assert(type != null);
			object[] arrAttributes = type.GetCustomAttributes(false);
			if (arrAttributes != null) {
				foreach (object attribute in arrAttributes) {
					if (attribute.GetType().FullName == "PELTELOR.ElreVia.Core.Components.ReleasedDelegateAttribute") {
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Same lookup, for the class marker, which structs use as well.
		/// </summary>
		private static bool IsClassReleased(Type type)
		{
			Debug.Assert(type != null);
			object[] arrAttributes = type.GetCustomAttributes(false);
			if (arrAttributes != null) {
				foreach (object attribute in arrAttributes) {
					if (attribute.GetType().FullName == "PELTELOR.ElreVia.Core.Components.ReleasedClassAttribute") {
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Checked per enum field, so each released member must carry the marker itself.
		/// </summary>
		private static bool IsEnumMemberReleased(FieldInfo fieldInfo)
		{
			Debug.Assert(fieldInfo != null);
			object[] arrAttributes = fieldInfo.GetCustomAttributes(false);
			if (arrAttributes != null) {
				foreach (object attribute in arrAttributes) {
					if (attribute.GetType().FullName == "PELTELOR.ElreVia.Core.Components.ReleasedEnumMemberAttribute") {
						return true;
					}
				}
			}

			return false;
		}
	}
}
