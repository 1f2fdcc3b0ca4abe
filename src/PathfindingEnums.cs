/*
 * Declares, at global scope, the enums and callback delegate types shared by the pathfinding code.
 * These cover path states and completion results, log levels, heuristics, graph debug views and
 * threading choices, plus handlers for paths, nodes, graphs and scans.
 */
using UnityEngine;

public enum ConnectionType {
	Connection,
	ModifyNode
}

public delegate Vector3[] GetNextTargetDelegate(Pathfinding.Path p, Vector3 currentPosition);

public enum GraphDebugMode {
	Areas,
	G,
	H,
	F,
	Penalty,
	Connections,
	Tags
}

public enum GraphUpdateThreading {
	UnityThread,
	SeparateThread,
	SeparateAndUnityInit
}

public enum Heuristic {
	Manhattan,
	DiagonalManhattan,
	Euclidean,
	None
}

public delegate void NodeDelegate(Pathfinding.GraphNode node);

public delegate void OnGraphDelegate(Pathfinding.NavGraph graph);

public delegate void OnPathDelegate(Pathfinding.Path p);

public delegate void OnScanDelegate(AstarPath script);

public delegate void OnScanStatus(Pathfinding.Progress progress);

public enum PathCompleteState {
	NotCalculated,
	Error,
	Complete,
	Partial
}

public enum PathLog {
	None,
	Normal,
	Heavy,
	InGame,
	OnlyErrors
}

public enum PathState {
	Created,
	PathQueue,
	Processing,
	ReturnQueue,
	Returned
}

/// <summary>
/// Negative values pick automatic modes and None is zero, while the positive values equal the
/// thread count, so a cast to int gives that count.
/// </summary>
public enum ThreadCount {
	AutomaticLowLoad = -1,
	AutomaticHighLoad = -2,
	None = 0,
	One = 1,
	Two = 2,
	Three = 3,
	Four = 4,
	Five = 5,
	Six = 6,
	Seven = 7,
	Eight = 8
}
