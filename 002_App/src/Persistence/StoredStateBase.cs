/*
 * Stores a subclass's state as one file in the per-user, per-assembly isolated store. Subclasses
 * write and read the bytes in OnSave and OnLoad, and define the empty state in ClearState. A file
 * name must be set through SetFileName before calling Load, Save or Reset, or each of them throws.
 * Load falls back to ClearState when the file does not exist.
 */
namespace Persistence {
using System;
using System.IO;
using System.IO.IsolatedStorage;

public abstract class StoredStateBase
{
	private string fileName;

	public virtual string GetFileName()
	{
		return fileName;
	}

	public virtual void SetFileName(string value)
	{
		fileName = value;
	}

	protected abstract void ClearState();

	protected abstract void OnLoad(IsolatedStorageFileStream stream);

	protected abstract void OnSave(IsolatedStorageFileStream stream);

	public StoredStateBase()
	{
		PrepareStorage();
		fileName = null;
	}

	protected virtual IsolatedStorageFile GetStorage()
	{
		IsolatedStorageFile userStoreForAssembly = IsolatedStorageFile.GetUserStoreForAssembly();
		return userStoreForAssembly;
	}

	public virtual void Load()
	{
		if (fileName == null)
		{
			throw new System.ApplicationException(Localization3.StringTable.GetFormatName(211288));
		}
		using (IsolatedStorageFile isolatedStorageFile = GetStorage())
		{
			IsolatedStorageFileStream isolatedStorageFileStream = null;
			try
			{
				isolatedStorageFileStream = new IsolatedStorageFileStream(GetFileName(), FileMode.Open, FileAccess.Read, isolatedStorageFile);
			}
			catch (FileNotFoundException)
			{
				isolatedStorageFileStream = null;
			}
			if (isolatedStorageFileStream == null)
			{
				ClearState();
			}
			else
			{
				try
				{
					OnLoad(isolatedStorageFileStream);
				}
				finally
				{
					// The finally block closes the stream even when OnLoad throws partway through
					// reading.
					isolatedStorageFileStream.Close();
				}
			}
			isolatedStorageFile.Close();
		}
	}

	public virtual void Reset()
	{
		if (fileName == null)
		{
			throw new System.ApplicationException(Localization3.StringTable.GetFormatName(211324));
		}
		using (IsolatedStorageFile isolatedStorageFile = GetStorage())
		{
			try
			{
				try
				{
					isolatedStorageFile.DeleteFile(GetFileName());
				}
				catch (Exception)
				{
				}
			}
			finally
			{
				ClearState();
			}
			isolatedStorageFile.Close();
		}
	}

	public virtual void Save()
	{
		if (fileName == null)
		{
			throw new System.ApplicationException(Localization3.StringTable.GetFormatName(211360));
		}
		using (IsolatedStorageFile isolatedStorageFile = GetStorage())
		{
			// FileMode.Create truncates an existing file, so OnSave must write the full state
			// rather than append to it.
			using (IsolatedStorageFileStream isolatedStorageFileStream = new IsolatedStorageFileStream(GetFileName(), FileMode.Create, FileAccess.Write, isolatedStorageFile))
			{
				OnSave(isolatedStorageFileStream);
				isolatedStorageFileStream.Close();
			}
			isolatedStorageFile.Close();
		}
	}

	internal static void PrepareStorage()
	{
		Diagnostics2.Bootstrapper.Initialize();
	}
}
}
