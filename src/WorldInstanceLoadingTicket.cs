using UnityEngine;

public class WorldInstanceLoadingTicket : LoadingTicket {

	WorldInstance myWorldInstance;

	public WorldInstanceLoadingTicket(WorldInstance wi) {
		myWorldInstance = wi;
	}

	public override void BeginLoading ()
	{
		//just run the init then tell the loadingManager we're done
		myWorldInstance.Init();
		LoadingManager.InformOfFinishedLoad(this);
	}
}
