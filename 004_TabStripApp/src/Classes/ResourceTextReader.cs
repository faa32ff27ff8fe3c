using System.IO;
using System.Reflection;

namespace TabStripApp.Classes
{
	/// <summary>
	/// Reads a file in the assembly.
	/// </summary>
	public class ResourceTextReader
	{
		private Stream mTextStream;

		/// <summary>
		/// Initializes a file from the specified resource name.
		/// </summary>
		public ResourceTextReader(string ResourceName)
		{
			string r_strNameSpaceClass;
			r_strNameSpaceClass = typeof(ResourceTextReader).Namespace;

			//get the resource
			mTextStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(r_strNameSpaceClass + "." + ResourceName);
		}

		/// <summary>
		/// Reads the entire file as a string value type.
		/// </summary>
		public string ReadToEnd()
		{
			if(mTextStream != null)
			{
				StreamReader r_txtReader = new StreamReader(mTextStream);
				string r_strTextData ;
				r_strTextData = null;
				r_strTextData = r_txtReader.ReadToEnd();
				mTextStream.Flush();  
				// Clearing the stream makes a second ReadToEnd return null, so each instance
				// yields its text only once.
				mTextStream = null;
				return r_strTextData;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Releases the reference to the resource stream.
		/// </summary>
		public void Dispose()
		{
			mTextStream = null;
		}

		/// <summary>
		/// Destructor.
		/// </summary>
		~ResourceTextReader()
		{
			Dispose();
		}
	}
}
