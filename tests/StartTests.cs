/*
 * Starts the main form once and checks that both preset lists offer <default> and that the laser
 * speed box shows the stored laser_speed setting.
 */
using System.Windows.Forms;
using System.Linq;
using Xunit;

namespace image_to_gcode.Tests
{
	public class StartTests
	{
		[Fact]
		public void StartsWithPresetsAndSettings()
		{
			UI.Run(() => {
				var form = UI.Start();
				Assert.Contains("<default>", UI.Get<ComboBox>(form, "laser_preset").Items.Cast<object>());
				Assert.Contains("<default>", UI.Get<ComboBox>(form, "wire_preset").Items.Cast<object>());
				Assert.Equal(UI.Settings["laser_speed"].ToString(), UI.Get<TextBox>(form, "txt_laser_spd").Text);
				form.Close();
			});
		}
	}
}
