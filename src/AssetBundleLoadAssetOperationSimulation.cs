/*
 * Stands in for a bundle load with an object already in hand: it is done at once and needs no
 * Update calls.
 */
using UnityEngine;

public class AssetBundleLoadAssetOperationSimulation : AssetBundleLoadAssetOperation
{
	Object m_SimulatedObject;
	Object[] m_SimulatedObjectArray;

	public AssetBundleLoadAssetOperationSimulation(Object simulatedObject)
	{
		// Each constructor fills only one field, so the getter for the other field returns null.
		m_SimulatedObject = simulatedObject;
	}

	public AssetBundleLoadAssetOperationSimulation(Object[] simulatedObjectArray)
	{
		m_SimulatedObjectArray = simulatedObjectArray;
	}

	public override T GetAsset<T>()
	{
		return m_SimulatedObject as T;
	}

	public override T[] GetAllAsset<T>()
	{
		return m_SimulatedObjectArray as T[];
	}

	public override bool Update()
	{
		return false;
	}

	public override bool IsDone()
	{
		return true;
	}
}
