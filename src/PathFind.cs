/*
 * Loads a node cost matrix from a tab-separated text asset and finds the cheapest route between
 * nodes or transfer groups with a Dijkstra-style search over shared static arrays.
 * InitialDefaultPaths must run first, since it sizes every array indexed by num_nodes; FindPath
 * then runs GetPath for each endpoint pair and passes the best pair to DrawGraph.PrintRoute.
 */
using UnityEngine;

[System.Serializable]
public class PathFind : MonoBehaviour {
	public TextAsset path_file;
	static public int[,] paths;
	static public int[,] defaultPaths;
	static public int num_nodes;
	
	static public int[] drawNodes;
	
	static public int theStart;
	static public int theEnd;
	static public int[] thePoints;
	static public int shortestDis;
	
	public void Start () {
		InitialDefaultPaths();
	}
	
	public virtual void InitialDefaultPaths () {
		int i;
		int j;
		
		if (path_file != null) {
			string data = path_file.text;
			// TrimEnd stops a trailing newline from adding an empty row; the row count also sets
			// how many columns are read per line.
			string[] arrayString = data.TrimEnd().Split('\n');
			num_nodes = arrayString.Length;
			
			paths = new int[num_nodes,num_nodes];
			defaultPaths = new int[num_nodes,num_nodes];
			drawNodes = new int[num_nodes];
			
			for(i = 0; i < num_nodes; i ++) {
				string[] lineArray = arrayString[i].Split('\t');
				for(j = 0; j < num_nodes; j++) 
					defaultPaths[i,j] = int.Parse(lineArray[j]);
				drawNodes[i] = i;
			}
		}
		
		InitialPaths();
		
		j = 0;
		// Each member of transfer group j gets draw id transfer_base_int + j + 1, the same
		// encoding FindPath decodes.
		foreach (int[] station_i in Conf.transfer_nodes) {
			for(i =0; i < station_i.Length; i++)
				drawNodes[station_i[i]] = j + Conf.transfer_base_int + 1;
			j ++;
		}
	}
	
	static public void InitialPaths () {
		int i;
		int j;
		for(i = 0; i < num_nodes; i++) {
			for(j = 0; j < num_nodes; j++) {
				// A zero entry costs transfer_time instead of nothing.
				if (defaultPaths[i,j] == 0)
					paths[i,j] = transfer_time;
				else
					paths[i,j] = defaultPaths[i,j];
			}
		}
	}
	
	static public int transfer_time = 5;
	
	static public void FindPath(int _start, int _end) {
		int[] starts = null;
		int[] ends = null;
		
		shortestDis = 9999;
		
		// Ids above transfer_base_int name a group: with a base of 100, id 102 selects
		// transfer_nodes[1] and each member is tried.
		if (_start > Conf.transfer_base_int)
			starts = Conf.transfer_nodes[_start - Conf.transfer_base_int - 1];
		else {
			starts = new int[1];
			starts[0] = _start;
		}
		
		if (_end > Conf.transfer_base_int)
			ends =  Conf.transfer_nodes[_end - Conf.transfer_base_int - 1];
		else {
			ends = new int[1];
			ends[0] = _end;
		}
		
		for(int i = 0; i < starts.Length; i ++) {
			for(int j = 0; j < ends.Length; j ++) {
				if (GetPath(starts[i], ends[j]) < shortestDis) {
					theStart = starts[i];
					theEnd = ends[j];
					// Keeping the reference is enough, because each GetPath call allocates new
					// arrays.
					thePoints = Predecessors;
					shortestDis = Distances[theEnd];
				}
			}
		}
		DrawGraph.PrintRoute(theStart, theEnd);
	}
	
	static public int[] Predecessors;	// Previous node of each node
	static public int[] Distances;	// Distance of each node
	static public int[] Unvisited;
	
	static public int GetPath(int _start, int _end) {
		// initial start node
		InitialDP(_start);
		
		// Starting at 2 visits num_nodes - 2 more nodes after the start; -1 means no edge or not
		// yet reached.
		for(int i = 2; i < num_nodes; i ++) {
			int k = NearestNode(Unvisited, Distances);
			Unvisited[k] = -1;
			int j;
			for(j = 0; j < num_nodes; j++) {
				if (Unvisited[j] == -1)
					continue;
				int p = paths[k,j];
				
				if (p != -1) {
					int newD = Distances[k] + p;
					if (Distances[j] == -1 || Distances[j] > newD) {
						Distances[j] = newD;
						Predecessors[j] = k;
					}
				}
			}
		}
		
		return Distances[_end];
	}
	
	static public int NearestNode(int[] _unvisited, int[] _distances) {
		int min_d = 1000;
		int n = 0;
		for(int i = 0; i < num_nodes; i ++) {
			// Visited and unreached nodes are skipped; with no cost under 1000, node 0 is
			// returned.
			if (_unvisited[i] != -1 && _distances[i] != -1) {
				int cost;
				if (_distances[i] == 0)
					cost = transfer_time;
				else
					cost = _distances[i];
				if (cost < min_d) {
					min_d = cost;
					n = i;
				}
			}
		}
		return n;
	}
	
	static public void InitialDP(int _start) {
		
		Distances = new int[num_nodes];
		Predecessors = new int[num_nodes];
		
		for(int i = 0; i < num_nodes; i ++) {
			// The start's row of paths seeds Distances directly.
			Distances[i] = paths[_start,i];
			Predecessors[i] = _start;
		}
		
		Unvisited = new int[num_nodes];
		Unvisited[_start] = -1;
	}
}
