/*
 * Holds the prefab asset for each decoration type, assigned in the inspector and grouped by kind,
 * and returns the asset itself through Create as a Zenject factory. Create is a fixed switch, so a
 * new decoration type needs both a field here and a case in it.
 */
using System;
using NaughtyAttributes;
using RALVALOR.Core.Models.TileDecorations;
using UnityEngine;
using Zenject;

namespace RALVALOR.Game.Entities
{
	[CreateAssetMenu(fileName = "DecorationPrefabs", menuName = "RALVALOR/Graphics/DecorationPrefabs")]
	public class DecorationPrefabs : ScriptableObject, IFactory<DecorationType, GameObject>
	{
		/// <summary>
		/// Any type without a case throws in Create, and a case whose field was left unassigned
		/// returns null, hence the warning.
		/// </summary>
		[InfoBox("Make sure you are not using a decoration type in graphics that does not have corresponding prefab here!", EInfoBoxType.Warning)]
		
		[Header("Mushrooms")] 
		[SerializeField] private GameObject mushrooms01;
		[SerializeField] private GameObject mushrooms02;
		[SerializeField] private GameObject mushrooms03;
		[SerializeField] private GameObject mushrooms04;
		[SerializeField] private GameObject mushrooms05;
		[SerializeField] private GameObject mushrooms06;
		
		[Header("Rocks")] 
		[SerializeField] private GameObject rock01;
		[SerializeField] private GameObject rock02;
		[SerializeField] private GameObject rock03;
		[SerializeField] private GameObject rock04;
		[SerializeField] private GameObject rock05;
		[SerializeField] private GameObject rock06;
		
		[Header("Reeds")] 
		[SerializeField] private GameObject reeds01;
		[SerializeField] private GameObject reeds02;
		[SerializeField] private GameObject reeds03;
		[SerializeField] private GameObject reeds04;
		[SerializeField] private GameObject reeds05;
		[SerializeField] private GameObject reeds06;
		
		[Header("Bushes")] 
		[SerializeField] private GameObject bush01;
		[SerializeField] private GameObject bush02;
		[SerializeField] private GameObject bush03;
		[SerializeField] private GameObject bush04;
		[SerializeField] private GameObject bush05;
		[SerializeField] private GameObject bush06;
		[SerializeField] private GameObject bush07;
		[SerializeField] private GameObject bush08;
		[SerializeField] private GameObject bush09;
		[SerializeField] private GameObject bush10;
		[SerializeField] private GameObject bush11;
		[SerializeField] private GameObject bush12;
		
		[Header("Ruins")] 
		[SerializeField] private GameObject ruins01;
		[SerializeField] private GameObject ruins02;
		[SerializeField] private GameObject ruins03;
		[SerializeField] private GameObject ruins04;
		[SerializeField] private GameObject ruins05;

		public GameObject Create(DecorationType type)
		{
			// Rocks, reeds, bushes and ruins map by matching number, so Rock03 uses rock03. The
			// default arm throws ArgumentOutOfRangeException without naming the parameter.
			return type switch
			{
				DecorationType.SmallPurpleMushrooms => mushrooms01,
				DecorationType.BigPurpleMushrooms => mushrooms02,
				DecorationType.BigBrownMushrooms => mushrooms03,
				DecorationType.SmallRedMushrooms => mushrooms04,
				DecorationType.SmallBrownMushrooms => mushrooms05,
				DecorationType.BigRedMushrooms => mushrooms06,
				
				DecorationType.Rock01 => rock01,
				DecorationType.Rock02 => rock02,
				DecorationType.Rock03 => rock03,
				DecorationType.Rock04 => rock04,
				DecorationType.Rock05 => rock05,
				DecorationType.Rock06 => rock06,
				
				DecorationType.Reeds01 => reeds01,
				DecorationType.Reeds02 => reeds02,
				DecorationType.Reeds03 => reeds03,
				DecorationType.Reeds04 => reeds04,
				DecorationType.Reeds05 => reeds05,
				DecorationType.Reeds06 => reeds06,
				
				DecorationType.Bush01 => bush01,
				DecorationType.Bush02 => bush02,
				DecorationType.Bush03 => bush03,
				DecorationType.Bush04 => bush04,
				DecorationType.Bush05 => bush05,
				DecorationType.Bush06 => bush06,
				DecorationType.Bush07 => bush07,
				DecorationType.Bush08 => bush08,
				DecorationType.Bush09 => bush09,
				DecorationType.Bush10 => bush10,
				DecorationType.Bush11 => bush11,
				DecorationType.Bush12 => bush12,
				
				DecorationType.Ruins01 => ruins01,
				DecorationType.Ruins02 => ruins02,
				DecorationType.Ruins03 => ruins03,
				DecorationType.Ruins04 => ruins04,
				DecorationType.Ruins05 => ruins05,
				_ => throw new ArgumentOutOfRangeException()
			};
		}
	}
}
