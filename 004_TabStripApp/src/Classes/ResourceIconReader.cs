using System.IO;
using System.Reflection;
using System.Drawing ;


namespace TabStripApp.Classes 
{
	/// <summary>
	/// Reads an icon from the assembly.
	/// </summary>
	public class ResourceIconReader
	{
		private Stream mStream;

		/// <summary>
		/// Initializes an icon from the specified resource name.
		/// </summary>
		public ResourceIconReader(string strResourceName)
		{
			string r_strNameSpaceClass;
			// The prefix comes from ResourceTextReader's namespace, which is this one too, so
			// "Sent.ico" resolves to "TabStripApp.Classes.Sent.ico".
			r_strNameSpaceClass = typeof(ResourceTextReader).Namespace;

			//get the resource
			mStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(r_strNameSpaceClass + "." + strResourceName);
		}

		/// <summary>
		/// Returns the icon of the resource, or the Sent.ico icon when there is no such resource.
		/// </summary>
		public Icon ReadToEnd()
		{
			// Without the resource, Sent.ico is loaded from the working directory; the Icon
			// constructor throws if that file is absent.
			if(mStream != null)
			{
				return new Icon(mStream) ;
			}
			else
			{
				return new Icon("Sent.ico") ;
			}
		}

		/// <summary>
		/// Converts the icon to an array of bytes.
		/// </summary>
		public byte[] ToArray()
		{
			Icon ic = ReadToEnd() ;
			byte[] ar = null;
			using(MemoryStream ms = new MemoryStream())
			{
				ic.Save(ms) ;  
				ar = ms.ToArray();
			}
			ic.Dispose();
			return ar;

		}

		/// <summary>
		/// Releases the reference to the resource stream.
		/// </summary>
		public void Dispose()
		{
			mStream = null;
		}

		/// <summary>
		/// Destructor.
		/// </summary>
		~ResourceIconReader()
		{
			Dispose();
		}
	}
}
