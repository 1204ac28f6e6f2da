/*
 * Reads file-type registrations from HKEY_CLASSES_ROOT. FileAssociationInfo turns an extension
 * into its ProgID through the extension key's default value, and ProgramAssociationInfo reads that
 * ProgID's DefaultIcon value and its shell verbs. Each verb found becomes a ProgramVerb holding
 * the lowercased verb name, its command line and a Verb enum value. RegistryWrapper reads values
 * by opening the key path one segment at a time, and lookups check Exists first, throwing a plain
 * Exception when the key is absent.
 */
using System;
using Microsoft.Win32;
using System.Collections.Generic;

namespace Dalbetec.Common.OperatingSystem.Win32
{
	internal class FileAssociationInfo
	{
		private string extension;
		private RegistryWrapper mRegistryWrapper = new RegistryWrapper();

		public FileAssociationInfo(string extension)
		{
			this.extension = extension;
		}

		public string ProgID
		{
			get{return GetProgID(this);}
		}

		public bool Exists
		{
			get
			{
				try
				{
					// Any failure to open the key is written to the console and reported as not
					// existing.
					using(RegistryKey ext = Registry.ClassesRoot.OpenSubKey(extension))
					{
						if(ext==null)
							return false;
					}
				}
				catch(Exception e)
				{Console.WriteLine(e.ToString());

					return false;
				}
				return true;
                
			}
		}

		protected string GetProgID(FileAssociationInfo file)
		{
			if(file.Exists==false)
				throw new Exception("Extension does not exist");
            // An empty value name reads the key's default value; a missing value gives an empty
            // ProgID rather than null.
            object result = mRegistryWrapper.Read(file.extension, String.Empty);
			if(result==null)
				return String.Empty;
            return result.ToString(); 
		}
	}

	internal class ProgramAssociationInfo
	{
		RegistryWrapper mRegistryWrapper = new RegistryWrapper();
		protected string progId;

		public ProgramAssociationInfo(string progId)
		{
			this.progId = progId;			
		}

		public ProgramIcon DefaultIcon
		{
			get{return GetDefaultIcon();}
		}


		public bool Exists
		{
			get
			{
				try
				{
					// An empty ProgID, as GetProgID returns for an unset default value, counts as
					// not existing without touching the registry.
					if(progId==String.Empty)
						return false;
					using(RegistryKey ext = Registry.ClassesRoot.OpenSubKey(progId))
					{
						if(ext==null)
							return false;
					}
				}
				catch(Exception e)
				{Console.WriteLine(e.ToString());

					return false;
				}
				return true;
                
			}
		}

		protected ProgramIcon GetDefaultIcon()
		{
			if(Exists==false)
				throw new Exception("Extension does not exist");

			object result = mRegistryWrapper.Read(this.progId + "\\DefaultIcon", "");

			if(result==null)
				return ProgramIcon.None;
            else
			    return ProgramIcon.ParseDefaultIcon(result.ToString()); 
		}

		public ProgramVerb[] Verbs
		{
			get{return GetVerbs();}
		}

		public ProgramVerb[] GetVerbs()
		{
			if(Exists==false)
				throw new Exception("Extension does not exist");
			List<ProgramVerb> commands = new List<ProgramVerb>();

			using(RegistryKey ext = Registry.ClassesRoot.OpenSubKey(progId))
			using(RegistryKey shell = ext.OpenSubKey("shell", false))
			{
				if(shell!=null)
				{
					foreach(string verb in shell.GetSubKeyNames())
					{
						string command = null;
                        using (RegistryKey verbRegistryKey = shell.OpenSubKey(verb))
                        {
                            if (verbRegistryKey == null)
                                continue;

                            using (RegistryKey commandRegistryKey = verbRegistryKey.OpenSubKey("command"))
                            {
                                // Verbs without a command subkey are skipped; the command is read
                                // unexpanded, so placeholders such as %SystemRoot% stay in the
                                // text.
                                if (commandRegistryKey == null)
                                    continue;

                                command = (string)commandRegistryKey.GetValue("", "", RegistryValueOptions.DoNotExpandEnvironmentNames);
                            }
                        }

						commands.Add(new ProgramVerb(verb, command));
					}
				}
			}

			return commands.ToArray();
		}
	}

	internal class ProgramVerb
	{
		private string command;
		private string name;
		private Verb verb;

		public Verb CanonicalVerb
		{
			get{return verb;}
		}

		public string Command
		{
			get{return command;}
		}

		public string Name
		{
			get{return name;}
		}

        public ProgramVerb(string name, string command)
		{			            
			this.name=name.ToLower();
			this.command = command;
			
			try
			{
				// Enum.Parse is case-sensitive here, so the lowercased name must match a Verb
				// member exactly; anything else becomes Verb.none.
				verb = (Verb)Enum.Parse(typeof(Verb), this.name);
			} 
			catch(Exception)
			{
				verb = Verb.none;
			}
		}
	}

    internal class RegistryWrapper
    {
        public object Read(string path, string valueName)
        {
            string[] paths = path.Split('\\');
            if (paths == null || paths.Length == 0)
                return null;

            // Builds the path cumulatively, e.g. "txtfile\DefaultIcon" opens "txtfile" then
            // "txtfile\DefaultIcon", returning null as soon as a segment is missing and reading
            // the value only at the last one.
            string tmp = "";
            for (int i = 0; i < paths.Length; i++)
            {
                if (i == 0)
                    tmp += paths[i];
                else
                    tmp += "\\" + paths[i];

                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(tmp))
                {
                    if (key == null)
                        return null;
                    else if (i == paths.Length - 1)
                        return key.GetValue(valueName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
                }
            }
            return null;
        }
    }
}
