/*
 * Holds the scene's interactive tables and finds a client by its Index, checking ClientTable and
 * PhotoZone entries in list order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class TablesManager: LocalSingletonBehaviour<TablesManager>
	{

		[SerializeField]
		private List<InteractiveObject> tables;

		private ClientController currentClient;

		public List<InteractiveObject> Tables{ get { return tables; }}

		// Use this for initialization
		public override void DoAwake () 
		{
		    base.DoAwake();
		}

		public ClientController FindCurrentClient( int index){
			
			// Returns the first match and skips other table kinds. Returns null when no client
			// matches, and currentClient keeps the last client examined.
			for(int i = 0,max = tables.Count; i<max; i++){
				InteractiveObject table = tables[i];
				
				if(table is ClientTable){
					currentClient = ((ClientTable)table).ClientController;
					if(currentClient.Index == index )
					{
						return currentClient;
					}
				}
				
				if(table is PhotoZone){
					currentClient = ((PhotoZone)table).ClientController;
					if(currentClient.Index == index )
					{
						return currentClient;
					}
				}
			}
		return null;
		}

	}
