/*
 * Queues screenshot requests as ShutterTask items, each pairing a base file name with a comment,
 * in a first-in first-out TaskList, and builds the save directory as a pictures folder under
 * Unity's persistent data path.
 */
using UnityEngine;

public class AutoScreenShot : MonoBehaviour {
	class ShutterTask{
		private const string EXT_NAME = "png";
		private string filename = string.Empty;
		private string comment = string.Empty;

		public ShutterTask(string fname, string com){
			this.filename = fname;
			this.comment = com;
		}
		
		public string GetFileName(){
			if( string.IsNullOrEmpty(this.filename) ){
				return null;
			}
			
			// For the base name "shot1" this gives "shot1.png"; a null or empty name has already
			// returned null above.
			return string.Format( "{0}.{1}", this.filename, EXT_NAME);
		}
		public string GetComment(){
			return this.comment;
		}
	}//shutter task class
	
	class TaskList{
		private System.Collections.Generic.List<ShutterTask> list;
		
		public TaskList(){
			this.list = new System.Collections.Generic.List<ShutterTask>();
		}
		
		public void PushTask(ShutterTask task)
		{
			if( task != null ){
				this.list.Add(task);
			}
		}
		public ShutterTask PopTask(){
			
			//no task return
			if( this.list.Count <= 0 ){
				return null;
			}
			
			// Taking from the front means tasks come out in the order PushTask added them, and
			// null tasks were never added.
			ShutterTask rTask = this.list[0];
			this.list.RemoveAt(0);

			return rTask;
		}
		public int GetListCount(){
			return this.list.Count;
		}
	}//task list class
	
	private const string DIR_NAME = "pictures";
	
	void Start () {
	}
	
	void Update () {
	}
	
	void OnDestroy()
	{
	}
	
	private string GetDirectory(){
		return Application.persistentDataPath + "/" + DIR_NAME;
	}
	
	private void ShutterChanceExec(){
	}
	
	public void SetShutter(string fname, string commnet){
	}
	
}
