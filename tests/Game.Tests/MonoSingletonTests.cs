/*
 * Checks how MonoSingleton<T>.Instance finds or makes its object, through SingletonProbe, an empty
 * subclass.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SingletonProbe : MonoSingleton<SingletonProbe> { }

	// Every event manager (FlagEventManager, GachaManager, ManagerBingo, ...) is reached through MonoSingleton<T>.Instance.
	[Collection("engine")]
	public class MonoSingletonTests
	{
		[Fact]
		public void Instance_FindsTheExistingObject_ElseMakesOne_AndTheLastAwokenWins()
		{
			Engine.Reset();
			SingletonProbe made = SingletonProbe.Instance;
			Assert.NotNull(made);
			Assert.Equal("SingletonProbe", made.gameObject.name);
			Assert.Same(made, SingletonProbe.Instance);

			SingletonProbe.DestroySelf();
			// A frame passes so the destroyed probe is gone before the placed one is looked up.
			Engine.Frame();
			SingletonProbe placed = new GameObject("Placed").AddComponent<SingletonProbe>();
			Assert.Same(placed, SingletonProbe.Instance);

			// A second probe added while one exists takes over Instance.
			SingletonProbe later = new GameObject("Later").AddComponent<SingletonProbe>();
			Assert.Same(later, SingletonProbe.Instance);
		}
	}
}
