/*
 * Stores save data as files under Unity's persistent data path. Save, Load, FileExists and Delete
 * hand off to the matching Local methods after an isLocked check. That check always returns false,
 * so nothing is ever blocked. Each file holds a 32-bit length followed by the raw bytes. The Local
 * methods clear m_isAsyncOperationPending. LocalSave and LocalLoad also set the error fields.
 * LocalLoad keeps the loaded buffer in m_savedGameBuffer and passes it to the callback set through
 * SetLoadCallback.
 */
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
public class PlatformSaveMobile : PlatformSave
{
    /// <summary>
    /// Holds each save name at most once, because AddGameToDirectory checks Contains before adding.
    /// </summary>
    List<string> m_gameDirectory = new List<string>();
    byte[] m_savedGameBuffer;
    public bool m_useCloud = true;
    public bool m_isAsyncOperationPending = false;
    public bool m_lastOperationHasError = false;
    public string m_lastError;
	System.Action<byte[], string> m_loadCallback;
	/// <summary>
	/// Caches whether SetLoadCallback got a non-null delegate, so LocalLoad tests this flag instead
	/// of the delegate itself.
	/// </summary>
	bool m_loadCallbackIsValid;
	
	

    public PlatformSaveMobile()
     {
    }

    public override void Initialize()
    {
        
    }

    public void FetchAllSavedGames()
    {

    }

    void AddGameToDirectory(string name)
    {
        if (!m_gameDirectory.Contains(name))
        {
            m_gameDirectory.Add(name);
        }
    }

    /// <summary>
    /// Returns 0 when the list is null, otherwise its count.
    /// </summary>
    public int getGameDirectoryFileCount()
    {
        if (m_gameDirectory == null)
            return 0;
        return m_gameDirectory.Count;
    }

    /// <summary>
    /// Always false, so the guards in Save, Load and Delete never stop a call.
    /// </summary>
    public bool isLocked()
    {
        return false;
    }

    public override bool FileExists(string filename)
    {
        return LocalFileExists(filename);
        
    }

    public override bool Save(string filename, byte[] saveBuffer)
    {
        if (isLocked())
            return false;
        return LocalSave(filename, saveBuffer);
    }

	public void SetLoadCallback(System.Action<byte[], string> callback) {
		m_loadCallbackIsValid = (callback != null);
		m_loadCallback = callback;
	}

    public override byte[] Load(string filename)
    {
        if (isLocked())
            return null;
        return LocalLoad(filename);
    }

    public override bool Delete(string filename)
    {
        if (isLocked())
            return false;
        return LocalDelete(filename);
    }

    public override void Update()
    {
    }

    // LOCAL FUNCTION
    public bool LocalFileExists(string filename)
    {
        string path = Application.persistentDataPath + "/"  + filename;
        return File.Exists(path);
    }

    public bool LocalSave(string filename, byte[] saveBuffer)
    {
        string path = Application.persistentDataPath + "/"  + filename;
        bool savingOk = false;
        try
        {
            // File.Create overwrites any existing file. The length prefix comes before the data,
            // so a 3-byte buffer gives a 7-byte file.
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(saveBuffer.Length);
                writer.Write(saveBuffer);
                writer.Close();
            }
            // These success values are set only once writing has finished without an exception. A
            // failure goes to the catch block, which records the message.
            savingOk = true;
            m_lastError = String.Empty;
            m_lastOperationHasError = false;

        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            m_lastError = e.Message;
            m_lastOperationHasError = true;
        }
        // Cleared whether the save succeeded or failed.
        m_isAsyncOperationPending = false;
        return savingOk;
    }

    public byte[] LocalLoad(string filename)
    {
        string path = Application.persistentDataPath + "/"  + filename;
        byte[] saveBuffer = null;
        // Nothing here catches exceptions, so a missing file throws to the caller. The flags then
        // stay unchanged and the callback is not invoked.
        using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
        {
            // The stored length prefix decides how large the returned buffer is.
            int bufferLen = reader.ReadInt32();
            saveBuffer = new byte[bufferLen];
            reader.Read(saveBuffer, 0, bufferLen);
            reader.Close();
        }
        m_isAsyncOperationPending = false;
        m_lastOperationHasError = false;
        m_lastError = String.Empty;
        m_savedGameBuffer = saveBuffer;

		// On a successful load the callback receives the buffer and an empty error string.
		if (m_loadCallbackIsValid) {
			m_loadCallback.Invoke(m_savedGameBuffer, m_lastError);
		}
			
        return saveBuffer;
    }

    public bool LocalDelete(string filename)
    {
        bool retVal = true;
        string path = Application.persistentDataPath + "/"  + filename;
        try
        {
            // File.Delete does not throw for a file that does not exist, so deleting a missing
            // save still returns true.
            File.Delete(path);
        }
        catch (Exception e)
        {

            Debug.LogError("Delete error :" + e.Message);
            retVal = false;
        }
        m_isAsyncOperationPending = false;
        return retVal;
    }
}
