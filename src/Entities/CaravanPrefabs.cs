/*
 * Maps a caravan type to its prefab asset, set in the inspector, for a Zenject factory. It returns
 * the asset itself rather than an instance, and unknown types throw.
 */
using System;
using RALVALOR.Core.Models.Caravan;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities
{
	[CreateAssetMenu(fileName = "CaravanPrefabs", menuName = "RALVALOR/Graphics/CaravanPrefabs")]
	public class CaravanPrefabs: ScriptableObject, IFactory<CaravanType, GameObject>
	{
		[SerializeField] private GameObject outpostCaravan;
		[SerializeField] private GameObject tradeCaravan;

		public GameObject Create(CaravanType type)
		{
			return type switch
			{
				CaravanType.Outpost => outpostCaravan,
				CaravanType.Trade => tradeCaravan,
				_ => throw new ArgumentOutOfRangeException(nameof(type), type, null)
			};
		}
	}
}
