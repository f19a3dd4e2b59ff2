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
			
			for(int i = 0,max = tables.Count; i<max; i++){
				InteractiveObject t_currentTable = tables[i];
				
				if(t_currentTable is ClientTable){
					currentClient = ((ClientTable)t_currentTable).ClientController;
					if(currentClient.Index == index )
					{
						return currentClient;
					}
				}
				
				if(t_currentTable is PhotoZone){
					currentClient = ((PhotoZone)t_currentTable).ClientController;
					if(currentClient.Index == index )
					{
						return currentClient;
					}
				}
			}
		return null;
		}

	}
