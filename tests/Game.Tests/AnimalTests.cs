using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Animals: the vegetable cost of an upgrade, and the local summons of GachaManager.
	[Collection("engine")]
	public class AnimalTests
	{
		static ManagerData Data { get { return MonoSingleton<ManagerData>.Instance; } }

		// The CDN's animals as the boot leaves them in ManagerCdn, on the Global object.
		static List<Protocol_AnimalCdn_> Animals(params Protocol_AnimalCdn_[] animals)
		{
			Engine.Reset();
			ManagerCdn cdn = new GameObject("Global").AddComponent<ManagerCdn>();
			cdn._animals = new Protocol_AnimalCdn { data = new List<Protocol_AnimalCdn_>(animals) };
			return cdn._animals.data;
		}

		// Animal 5 (class 1: two upgrades) eats table 2: vegetable 1 (3, then 6) and vegetable 3 (2, then 4).
		[Fact]
		public void Upgrade_NeedsEveryVegetableOfItsStep_AndEndsAfterTwoStepsAClass()
		{
			Protocol_AnimalCdn_ animal = Animals(new Protocol_AnimalCdn_ { ano = 5, cl = 1, vegetableType = 2 })[0];
			Data.animalUpgradeTables = new ProtocolAnimalUpgradeTables { data = new List<ProtocolAnimalUpgradeTable> {
				new ProtocolAnimalUpgradeTable { tableType = 1, vegetData = new List<ProtocolAnimalUpgradeData> { new ProtocolAnimalUpgradeData { vegetType = 1, count = new List<int> { 1, 1 } } } },
				new ProtocolAnimalUpgradeTable { tableType = 2, vegetData = new List<ProtocolAnimalUpgradeData> {
					new ProtocolAnimalUpgradeData { vegetType = 1, count = new List<int> { 3, 6 } },
					new ProtocolAnimalUpgradeData { vegetType = 3, count = new List<int> { 2, 4 } } } } } };
			Data._protoUser.i1 = 3;
			Data._protoUser.i3 = 1;

			Assert.Equal(2, Data.GetNeedUpgradeVegetableCount(5, 3));
			Assert.False(Data.CanAniamlUpgrade(5));
			Data._protoUser.i3 = 2;
			Assert.True(Data.CanAniamlUpgrade(5));

			animal._dataStar = 1;
			Assert.Equal(6, Data.GetNeedUpgradeVegetableCount(5, 1));
			Assert.False(Data.CanAniamlUpgrade(5));
			Data._protoUser.i1 = 6;
			Data._protoUser.i3 = 4;
			Assert.True(Data.CanAniamlUpgrade(5));

			animal._dataStar = 2;
			Assert.False(Data.CanAniamlUpgrade(5));
			Assert.Equal(10000, Data.GetNeedUpgradeVegetableCount(5, 1));
			Assert.False(Data.CanAniamlUpgrade(6));	// no such animal
		}

		// A chapter mission's animal: to a player with an empty field slot it is planted and owned; later ones only
		// raise the animal's count in the catalogue.
		[Fact]
		public void ChapterMissionSummon_FillsAnEmptySlot_AndAlwaysRaisesTheAnimalsCount()
		{
			List<Protocol_AnimalCdn_> animals = Animals(new Protocol_AnimalCdn_ { ano = 1 }, new Protocol_AnimalCdn_ { ano = 4 });
			Data._myProfile._slot = 0;
			Data._protoUser.ani = new List<Protocol_AnimalList_>();
			List<int> done = new List<int>();

			MonoSingleton<GachaManager>.Instance.LocalSummonChapterMissionreward(4, (state, ano) => done.Add(ano));
			Assert.Equal(4, Data._myProfile._slot);
			Assert.Equal(4, Global.GetSlot(0));
			Assert.Equal(4, Assert.Single(Data._protoUser.ani).ano);
			Assert.Equal(1, animals[1]._dataUpgrade);

			MonoSingleton<GachaManager>.Instance.LocalSummonChapterMissionreward(1, (state, ano) => done.Add(ano));
			Assert.Equal(4, Data._myProfile._slot);
			Assert.Single(Data._protoUser.ani);
			Assert.Equal(1, animals[0]._dataUpgrade);
			Assert.Equal(new[] { 4, 1 }, done);
		}

		// An animal planted from outside the animal list (the summon's event animal, WindowSummon.cs:840) is told to the
		// server as the list's own change is: setSlot with the field's slot 0 and the time it will have grown.
		[Fact]
		public void ChangePlantAnimal_PlantsTheAnimal_AndSendsTheFieldSlot()
		{
			GameScene.Boot();
			ManagerCdn.instanse._animals = new Protocol_AnimalCdn { data = new List<Protocol_AnimalCdn_> {
				new Protocol_AnimalCdn_ { ano = 1, sTime = 30 }, new Protocol_AnimalCdn_ { ano = 2, sTime = 60 } } };

			Data.ChangePlantAnimal(2);
			Engine.Frame();

			Assert.Equal(2, Data._myProfile._slot);
			Assert.InRange(Global.LeftTime(Data._myProfile._growTs), 3599, 3600);
			Assert.Equal(",2,0," + Data._myProfile._growTs, PlayStageTests.Sent("setSlot.php"));
		}
	}
}
