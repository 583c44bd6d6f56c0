using System;
using System.IO;
using System.Reflection;

namespace XmlVisualizer.UI.ScintillaControls
{
	/// <summary>
	/// This class provides loading of DLLs embedded in a project's resources.
	/// </summary>
	public class Loader
	{
		public Loader()
		{
		}

		/// <summary>
		///     Loads a library from the resources.
		/// </summary>
		/// <param name="library">Name of the resource. For example, myLib.dll.</param>
		/// <returns>The handle of the loaded library.</returns>
		public static IntPtr LoadLibraryFromResource(string library)
		{
			IntPtr moduleHandle = IntPtr.Zero;
			// The DLL is looked for next to this assembly, then under Program Files and then under
			// local application data, each in a company\product folder. Only the last place is
			// ever written to.
			string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), library);

			if (!File.Exists(path))
			{
				path = Path.Combine(GetProgramFilesFolder(), library);

				if (!File.Exists(path))
				{
					path = Path.Combine(GetLocalApplicationDataFolder(), library);

					if (!File.Exists(path))
					{
						// A copy already in any of the three places is loaded as it is and never
						// compared with the embedded resource. FindFullResourceName throws if no
						// resource matches.
						ExtractBinaryFromResource(path, FindFullResourceName(library));
					}
				}
			}

			// LOAD_WITH_ALTERED_SEARCH_PATH makes Windows resolve the DLL's own dependencies from
			// the DLL's folder rather than from the application's.
			moduleHandle = NativeMethods.Win32.LoadLibraryEx(path, IntPtr.Zero, NativeMethods.Win32.Constants.LOAD_WITH_ALTERED_SEARCH_PATH);

			// The caller owns the returned handle and must release it with FreeLibrary.
			if (moduleHandle == IntPtr.Zero)
				throw new Exception(string.Format("LoadLibraryEx failed to load \"{0}\"", path));

			return moduleHandle;
		}

		/// <summary>
		///     Finds the full name of a resource in the manifest.
		/// </summary>
		/// <param name="resourceName">The unqualified resource name.</param>
		/// <returns></returns>
		/// <remarks>
		///     This method is used internally by LoadLibraryFromResource.
		/// </remarks>
		static String FindFullResourceName(string resourceName)
		{
			foreach (string name in Assembly.GetExecutingAssembly().GetManifestResourceNames())
			{
				// Manifest names are namespace-qualified, so a suffix match is used. The first
				// name in manifest order that ends with the given name wins.
				if (name.EndsWith(resourceName))
				{
					return name;
				}
			}

			throw new Exception("Resource name not found.");
		}

		/// <summary>
		///     Extracts a resource to a given file.
		/// </summary>
		/// <param name="path">The file to write.</param>
		/// <param name="fullResourceName">The full resource name to load.</param>
		static void ExtractBinaryFromResource(string path, string fullResourceName)
		{
			// File.Create does not create missing folders, so the folder has to exist first.
			if (!Directory.Exists(Path.GetDirectoryName(path)))
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
			}

			// No need to extract resource if it already exists.
			if (!File.Exists(path))
			{
				using (BinaryReader reader = new BinaryReader(GetManifestResourceStream(fullResourceName,
					Assembly.GetExecutingAssembly())))
				{
					// The cast to int limits the resource to less than 2 GB.
					Int32 iFileLength = (int) reader.BaseStream.Length;
					byte[] bytes = reader.ReadBytes(iFileLength);

					using (FileStream fs = File.Create(path))
					{
						fs.Write(bytes, 0, iFileLength);
						fs.Flush();
					}
				}
			}
		}

		/// <summary>
		///     Retrieves an embedded resource file as a stream
		/// </summary>
		/// <param name="resourceName">Name of the resource.</param>
		/// <param name="assembly">The assembly.</param>
		/// <returns></returns>
		/// <remarks>
		///     This method is used internally by ExtractBinaryFromResource.
		/// </remarks>
		static Stream GetManifestResourceStream(string resourceName, Assembly assembly)
		{
			Stream stream = null;

			try
			{
				// GetManifestResourceStream returns null for an unknown name rather than throwing,
				// so the null case is turned into an ArgumentException here.
				stream = assembly.GetManifestResourceStream(resourceName);

				if (stream == null)
				{
					throw new ArgumentException(string.Format("Can't aquire resource '{0}' from manifest.",
								resourceName),
								"resourceName");
				}
			}
			catch
			{
				if (stream != null)
				{
					stream.Close();
					stream = null;
				}
				throw;
			}

			return stream;
		}

		/// <summary>
		/// Gets the application data folder of the current user, which no other user can write to.
		/// </summary>
		/// <returns></returns>
		static String GetLocalApplicationDataFolder()
		{
			// This is a per-user folder named after the assembly's company and product attributes.
			return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), GetCompanyName()),
				GetProductName());
		}

		/// <summary>
		/// Gets the program files folder.
		/// </summary>
		/// <returns></returns>
		static String GetProgramFilesFolder()
		{
			return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), GetCompanyName()),
				GetProductName());
		}

		/// <summary>
		/// Gets the name of the company.
		/// </summary>
		/// <returns></returns>
		static String GetCompanyName()
		{
			string companyName = null;
			object[] attribs = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), false);

			// With no attribute the result is an empty string. Otherwise the value is trimmed.
			if (attribs != null && attribs.Length > 0)
			{
				companyName = ((AssemblyCompanyAttribute)attribs[0]).Company;
			}

			if (companyName != null)
			{
				return companyName.Trim();
			}
			else
			{
				return String.Empty;
			}
		}

		/// <summary>
		/// Gets the name of the product.
		/// </summary>
		/// <returns></returns>
		static String GetProductName()
		{
			string productName = null;
			object[] attribs = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);

			if (attribs != null && attribs.Length > 0)
			{
				productName = ((AssemblyProductAttribute)attribs[0]).Product;
			}

			if (productName != null)
			{
				return productName.Trim();
			}
			else
			{
				return String.Empty;
			}
		}
	}
}
