using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Syvetix.GSUtils;

namespace Syvetix.WizardControl.WizardFactories
{
	/// <summary>
	/// Keeps persisted wizard states, one file per state type:
	/// LocalApplicationData/Syvetix/Wizard States/FULL.TYPE.NAME.dat, written with BinaryFormatter.
	/// Failures are logged and otherwise ignored.
	/// </summary>
	internal static class WizardStateStore
	{
		public static string FileFor(Type stateType)
		{
			string folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
			if (string.IsNullOrEmpty(folder))
			{
				return null;
			}
			return Path.Combine(Path.Combine(folder, "Syvetix"), Path.Combine("Wizard States", stateType.FullName + ".dat"));
		}

		/// <summary>
		/// The saved state of this type, or null when there is none (or it cannot be read).
		/// </summary>
		public static WizardState Load(Type stateType)
		{
			string file = FileFor(stateType);
			if (file == null || !File.Exists(file))
			{
				return null;
			}
			try
			{
				using (FileStream stream = File.OpenRead(file))
				{
					WizardState state = new BinaryFormatter().Deserialize(stream) as WizardState;
					return state != null && state.GetType() == stateType && state.Persist ? state : null;
				}
			}
			catch (Exception ex)
			{
				Logger.WriteToLog(ex, "Unable to load the saved wizard state " + file);
				return null;
			}
		}

		/// <summary>
		/// Saves the state when its Persist is set, after its BeforePersist.
		/// </summary>
		public static void Save(WizardState state)
		{
			if (state == null || !state.Persist)
			{
				return;
			}
			string file = FileFor(state.GetType());
			if (file == null)
			{
				return;
			}
			try
			{
				state.BeforePersist();
				Directory.CreateDirectory(Path.GetDirectoryName(file));
				string temp = file + ".tmp";
				using (FileStream stream = File.Create(temp))
				{
					new BinaryFormatter().Serialize(stream, state);
				}
				File.Copy(temp, file, true);
				File.Delete(temp);
			}
			catch (Exception ex)
			{
				Logger.WriteToLog(ex, "Unable to save the wizard state " + file);
			}
		}
	}
}
