/*
 * Abstract store for named byte buffers; subclasses implement initialize, exists, save, load,
 * delete and update.
 */
using UnityEngine;
using UnityEngine.UI;




public abstract class PlatformSave  {



	public abstract void Initialize ();
	public abstract bool FileExists (string filename);
	public abstract bool Save (string filename, byte[] saveBuffer);
	public abstract byte[] Load (string filename);
	public abstract bool Delete (string filename);
	public abstract void Update ();
}
