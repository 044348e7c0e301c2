using System.IO;

using ServerManager.Lib.Logging;

namespace ServerManager.Lib.Ipc.Protocols.Smp
{
	/// <summary>
	/// Asks for the names of the files in one of the service's resource folders; the reply fills
	/// Files.
	/// </summary>
	public abstract class GetFilesCommand : Command
	{
		public string[] Files;

		protected GetFilesCommand(ushort command) : base(command)
		{
		}
	}

	public class GetSoundFilesCommand : GetFilesCommand
	{
		public GetSoundFilesCommand() : base(TextResourcesFilesConstants.GET_SOUND_FILES)
		{
		}
	}

	public class GetHtmlTemplateFilesCommand : GetFilesCommand
	{
		public GetHtmlTemplateFilesCommand() : base(TextResourcesFilesConstants.GET_HTML_TEMPLATE_FILES)
		{
		}
	}

	/// <summary>
	/// Copies a local file into one of the service's resource folders: its name (without the
	/// folder), its length and its bytes.
	/// </summary>
	public abstract class AddFileCommand : Command
	{
		readonly string fileName;

		protected AddFileCommand(ushort command, string fileName) : base(command)
		{
			this.fileName = fileName;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			byte[] file = File.ReadAllBytes(fileName);
			bw.Write(Path.GetFileName(fileName));
			bw.Write(file.Length);
			bw.Write(file);
		}
	}

	public class AddSoundFileCommand : AddFileCommand
	{
		public AddSoundFileCommand(string fileName) : base(TextResourcesFilesConstants.ADD_SOUND_FILE, fileName)
		{
		}
	}

	public class AddHtmlTemplateFileCommand : AddFileCommand
	{
		public AddHtmlTemplateFileCommand(string fileName) : base(TextResourcesFilesConstants.ADD_HTML_TEMPLATE_FILE, fileName)
		{
		}
	}

	/// <summary>
	/// Deletes a file, named without its folder, from one of the service's resource folders.
	/// </summary>
	public abstract class DeleteFileCommand : Command
	{
		readonly string fileName;

		protected DeleteFileCommand(ushort command, string fileName) : base(command)
		{
			this.fileName = fileName;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			bw.Write(fileName);
		}
	}

	public class DeleteSoundFileCommand : DeleteFileCommand
	{
		public DeleteSoundFileCommand(string fileName) : base(TextResourcesFilesConstants.DELETE_SOUND_FILE, fileName)
		{
		}
	}

	public class DeleteHtmlTemplateFileCommand : DeleteFileCommand
	{
		public DeleteHtmlTemplateFileCommand(string fileName) : base(TextResourcesFilesConstants.DELETE_HTML_TEMPLATE_FILE, fileName)
		{
		}
	}

	/// <summary>
	/// Asks for the service's log: the service reads the flag and then the filter text.
	/// </summary>
	public class GetLogFileCommand : Command
	{
		readonly bool useRegEx;
		readonly string filter;
		public LogMessage[] LogMessages;

		public GetLogFileCommand(bool useRegEx, string filter) : base(LoggingConstants.GET_LOG_FILE)
		{
			this.useRegEx = useRegEx;
			this.filter = filter;
		}

		protected override void WriteBody(BinaryWriter bw)
		{
			bw.Write(useRegEx);
			bw.Write(filter ?? string.Empty);
		}
	}
}
