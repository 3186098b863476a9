/*
 * Keeps each save as a file under Unity's persistent data path. The file holds a 32-bit length
 * followed by the raw bytes, so Load reads back exactly what Save wrote. Save and Delete catch and
 * log exceptions and return false. Load does not catch them, so a missing or unreadable file
 * throws to the caller.
 */
using System;
using System.IO;
using UnityEngine;

public class PlatformSaveStandalone : PlatformSave
{
    public PlatformSaveStandalone()
    {
    }

    public override void Initialize()
    {
    }

    public override bool FileExists(string filename)
    {
        string path = Application.persistentDataPath + "/" + filename;
        return File.Exists(path);
    }

    public override bool Save(string filename, byte[] saveBuffer)
    {
        string path = Application.persistentDataPath + "/" + filename;
        bool savingOk = false;
        try
        {
            // File.Create overwrites an existing save. A 10-byte buffer produces a 14-byte file: a
            // 4-byte length, then the data.
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(saveBuffer.Length);
                writer.Write(saveBuffer);
                writer.Close();
            }
            savingOk = true;
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);

        }
        return savingOk;
    }

    public override byte[] Load(string filename)
    {
        string path = Application.persistentDataPath + "/" + filename;
        byte[] saveBuffer = null;
        using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
        {
            // The length prefix sizes the buffer. A negative value read from a damaged file would
            // make the array allocation throw.
            int bufferLen = reader.ReadInt32();
            saveBuffer = new byte[bufferLen];
            reader.Read(saveBuffer, 0, bufferLen);
            reader.Close();
        }
        return saveBuffer;
    }

    public override bool Delete(string filename)
    {
        bool retVal = true;
        string path = Application.persistentDataPath + "/" + filename;
        try
        {
            // File.Delete does not throw for a missing file, so that case returns true.
            File.Delete(path);
        }
        catch (Exception e)
        {

            Debug.LogError("Delete error :" + e.Message);
            retVal = false;
        }
        return retVal;
    }



    public override void Update()
    {



    }

}
