using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Typing: NGUI's input writes what the player typed into the label WindowCoupon reads.
	[Collection("engine")]
	public class TypedTextTests
	{
		[Fact]
		public void ACouponCodeTyped_IsSentWhole_DigitsAsText()
		{
			GameScene.Boot();
			WindowCoupon window = ManagerMenu.instance.OpenWindow("WindowCoupon").GetComponent<WindowCoupon>();
			Engine.Frame();

			window._mainLabel.text = "0123ab4567CD";
			Engine.Run(20);	// the window shows the code in its three groups; a press in its first half second is not taken
			window.gameObject.SendMessage("BtnOk", null, SendMessageOptions.DontRequireReceiver);

			IList list = (IList)typeof(ManagerCommand).GetField("commandList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(ManagerCommand.instanse);
			Command sent = (Command)Assert.Single(list);
			Assert.Equal("useCoupon.php", sent.request);
			Assert.EndsWith(",0123AB4567CD", sent.data);
		}
	}
}
