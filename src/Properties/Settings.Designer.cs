namespace image_to_gcode.Properties
{
    using System.Configuration;


    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ICSharpCode.SettingsEditor.SettingsCodeGeneratorTool", "4.4.2.9749")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {

        /// <summary>
        /// Single shared instance behind Default. Synchronized wraps it, so each read or write of
        /// one setting through the indexer takes a lock. A group of reads, such as a tint count
        /// followed by its table slots, is not atomic and can interleave with writes from another
        /// thread. The cast is needed because Synchronized returns the SettingsBase type. The field
        /// is built once, before the class is first used.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));


        /// <summary>
        /// Every caller shares this one instance, so a value set in one form is what every other
        /// reader sees. Stored values load on the first read of any setting. Changes stay in memory
        /// until Save, inherited from ApplicationSettingsBase, is called on this instance. Reload
        /// drops unsaved changes and reads the store again.
        /// </summary>
        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }


        /// <summary>
        /// User scope makes this writable at run time and keeps it per Windows user. With nothing
        /// stored, the default text is converted on first read, so all four window bounds read 0 on
        /// a fresh profile.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int app_height
        {
            get
            {
                // The indexer returns object, so this is an unbox to int. The key must equal the
                // property name, because the base class builds its list of settings from the
                // property names. A key it does not know throws SettingsPropertyNotFoundException
                // rather than returning a default. Renaming a property without its key, or the
                // reverse, breaks that match. A renamed setting also stops finding values saved
                // under the old name and starts again from its default.
                return ((int)(this["app_height"]));
            }
            set
            {
                // Writing through the indexer raises SettingChanging first, where a handler may
                // cancel and keep the old value, then PropertyChanged. No range or sign check
                // happens here, so any value of the property type is stored as given. Nothing
                // reaches disk until Save.
                this["app_height"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("null")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string app_language
        {
            get
            {
                // A reference cast, not an unbox, so a string setting that was assigned null reads
                // back as null.
                return ((string)(this["app_language"]));
            }
            set
            {
                this["app_language"] = value;
            }
        }

        /// <summary>
        /// Defaults to 0, like the other window bounds.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int app_left
        {
            get
            {
                return ((int)(this["app_left"]));
            }
            set
            {
                this["app_left"] = value;
            }
        }

        /// <summary>
        /// A separate flag from the four bounds, so the bounds keep their own values whatever this
        /// holds. Defaults to False.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool app_maximized
        {
            get
            {
                // Unboxes to bool. When nothing is stored, the default text True or False is
                // converted to the property type on first read.
                return ((bool)(this["app_maximized"]));
            }
            set
            {
                this["app_maximized"] = value;
            }
        }

        /// <summary>
        /// Stored as a byte, default 0, so only 256 distinct values fit.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte app_mode
        {
            get
            {
                // Unboxes to byte, so this setting always lies in 0 to 255. A caller holding an
                // int must narrow it before assigning, and a cast such as (byte)300 wraps to 44
                // rather than failing.
                return ((byte)(this["app_mode"]));
            }
            set
            {
                this["app_mode"] = value;
            }
        }

        /// <summary>
        /// Defaults to 0, like the other window bounds.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int app_top
        {
            get
            {
                return ((int)(this["app_top"]));
            }
            set
            {
                this["app_top"] = value;
            }
        }

        /// <summary>
        /// Defaults to 0, so a fresh profile reads a width of 0 together with a height of 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int app_width
        {
            get
            {
                return ((int)(this["app_width"]));
            }
            set
            {
                this["app_width"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool checkbox2_checked
        {
            get
            {
                return ((bool)(this["checkbox2_checked"]));
            }
            set
            {
                this["checkbox2_checked"] = value;
            }
        }

        /// <summary>
        /// Byte, default 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte contour_mode
        {
            get
            {
                return ((byte)(this["contour_mode"]));
            }
            set
            {
                this["contour_mode"] = value;
            }
        }

        /// <summary>
        /// Float, default 1, far below the laser_power default of 255.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float contour_power
        {
            get
            {
                // Unboxes to float, which is single precision. Whole numbers up to 16777216
                // round-trip exactly, so every speed and power default in this class is held
                // without rounding.
                return ((float)(this["contour_power"]));
            }
            set
            {
                this["contour_power"] = value;
            }
        }

        /// <summary>
        /// Default 2500, between laser_speed at 1500 and laser_speedup_speed at 7000.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2500")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float contour_speed
        {
            get
            {
                return ((float)(this["contour_speed"]));
            }
            set
            {
                this["contour_speed"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool img_bw_pallete
        {
            get
            {
                return ((bool)(this["img_bw_pallete"]));
            }
            set
            {
                this["img_bw_pallete"] = value;
            }
        }

        /// <summary>
        /// Int, default 5.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int img_dithering
        {
            get
            {
                return ((int)(this["img_dithering"]));
            }
            set
            {
                this["img_dithering"] = value;
            }
        }

        /// <summary>
        /// Default 200 dots per inch on each axis. At 200 dpi one pixel spans 25.4 / 200 = 0.127
        /// mm, so 1000 pixels cover 127 mm.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float img_dpi_x
        {
            get
            {
                return ((float)(this["img_dpi_x"]));
            }
            set
            {
                this["img_dpi_x"] = value;
            }
        }

        /// <summary>
        /// Kept apart from img_dpi_x, so the two axes may differ. With x at 200 and y at 100, a
        /// pixel would span 0.127 mm across and 0.254 mm down.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("200")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float img_dpi_y
        {
            get
            {
                return ((float)(this["img_dpi_y"]));
            }
            set
            {
                this["img_dpi_y"] = value;
            }
        }

        /// <summary>
        /// Int, default 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int img_interpolation
        {
            get
            {
                return ((int)(this["img_interpolation"]));
            }
            set
            {
                this["img_interpolation"] = value;
            }
        }

        /// <summary>
        /// Float, default 3000.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3000")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_accel
        {
            get
            {
                return ((float)(this["laser_accel"]));
            }
            set
            {
                this["laser_accel"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool laser_bidir
        {
            get
            {
                return ((bool)(this["laser_bidir"]));
            }
            set
            {
                this["laser_bidir"] = value;
            }
        }

        /// <summary>
        /// Int, default 12.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int laser_burn_time
        {
            get
            {
                return ((int)(this["laser_burn_time"]));
            }
            set
            {
                this["laser_burn_time"] = value;
            }
        }

        /// <summary>
        /// Float, default 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_offset
        {
            get
            {
                return ((float)(this["laser_offset"]));
            }
            set
            {
                this["laser_offset"] = value;
            }
        }

        /// <summary>
        /// Int, default 3. The wire counterpart, wire_origin, defaults to 1, so the two need not
        /// agree.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int laser_origin
        {
            get
            {
                return ((int)(this["laser_origin"]));
            }
            set
            {
                this["laser_origin"] = value;
            }
        }

        /// <summary>
        /// Int, default 1.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int laser_passes
        {
            get
            {
                return ((int)(this["laser_passes"]));
            }
            set
            {
                this["laser_passes"] = value;
            }
        }

        /// <summary>
        /// Float, default 255, the same as laser_pwr_16, the top of the default power ramp.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_power
        {
            get
            {
                return ((float)(this["laser_power"]));
            }
            set
            {
                this["laser_power"] = value;
            }
        }

        /// <summary>
        /// Laser power table, 32 slots, stored as float while the tints are bytes. Read against
        /// laser_tint at the same slot number, the defaults run the opposite way. Power rises from
        /// 76 at slot 1 to 255 at slot 16 while tint falls from 240 to 0. From slot 2 on the
        /// default is 63 + 12 × n. Slot 1 is 76, one more than that rule would give, so the first
        /// step is 11 and the rest are 12.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("76")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_1
        {
            get
            {
                return ((float)(this["laser_pwr_1"]));
            }
            set
            {
                this["laser_pwr_1"] = value;
            }
        }

        /// <summary>
        /// Default 183 = 63 + 12 × 10.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("183")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_10
        {
            get
            {
                return ((float)(this["laser_pwr_10"]));
            }
            set
            {
                this["laser_pwr_10"] = value;
            }
        }

        /// <summary>
        /// Default 195 = 63 + 12 × 11.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("195")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_11
        {
            get
            {
                return ((float)(this["laser_pwr_11"]));
            }
            set
            {
                this["laser_pwr_11"] = value;
            }
        }

        /// <summary>
        /// Default 207 = 63 + 12 × 12.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("207")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_12
        {
            get
            {
                return ((float)(this["laser_pwr_12"]));
            }
            set
            {
                this["laser_pwr_12"] = value;
            }
        }

        /// <summary>
        /// Default 219 = 63 + 12 × 13.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("219")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_13
        {
            get
            {
                return ((float)(this["laser_pwr_13"]));
            }
            set
            {
                this["laser_pwr_13"] = value;
            }
        }

        /// <summary>
        /// Default 231 = 63 + 12 × 14.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("231")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_14
        {
            get
            {
                return ((float)(this["laser_pwr_14"]));
            }
            set
            {
                this["laser_pwr_14"] = value;
            }
        }

        /// <summary>
        /// Default 243 = 63 + 12 × 15.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("243")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_15
        {
            get
            {
                return ((float)(this["laser_pwr_15"]));
            }
            set
            {
                this["laser_pwr_15"] = value;
            }
        }

        /// <summary>
        /// Default 255 = 63 + 12 × 16. This is the top of the ramp and equals the laser_power
        /// default.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_16
        {
            get
            {
                return ((float)(this["laser_pwr_16"]));
            }
            set
            {
                this["laser_pwr_16"] = value;
            }
        }

        /// <summary>
        /// Slots 17 to 32 of the laser power table default to 0. Raising laser_tint_count above 16
        /// without setting them leaves those slots reading as power 0.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_17
        {
            get
            {
                return ((float)(this["laser_pwr_17"]));
            }
            set
            {
                this["laser_pwr_17"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_18
        {
            get
            {
                return ((float)(this["laser_pwr_18"]));
            }
            set
            {
                this["laser_pwr_18"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_19
        {
            get
            {
                return ((float)(this["laser_pwr_19"]));
            }
            set
            {
                this["laser_pwr_19"] = value;
            }
        }

        /// <summary>
        /// Default 87 = 63 + 12 × 2, the first slot on the 12-step rule.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("87")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_2
        {
            get
            {
                return ((float)(this["laser_pwr_2"]));
            }
            set
            {
                this["laser_pwr_2"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_20
        {
            get
            {
                return ((float)(this["laser_pwr_20"]));
            }
            set
            {
                this["laser_pwr_20"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_21
        {
            get
            {
                return ((float)(this["laser_pwr_21"]));
            }
            set
            {
                this["laser_pwr_21"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_22
        {
            get
            {
                return ((float)(this["laser_pwr_22"]));
            }
            set
            {
                this["laser_pwr_22"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_23
        {
            get
            {
                return ((float)(this["laser_pwr_23"]));
            }
            set
            {
                this["laser_pwr_23"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_24
        {
            get
            {
                return ((float)(this["laser_pwr_24"]));
            }
            set
            {
                this["laser_pwr_24"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_25
        {
            get
            {
                return ((float)(this["laser_pwr_25"]));
            }
            set
            {
                this["laser_pwr_25"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_26
        {
            get
            {
                return ((float)(this["laser_pwr_26"]));
            }
            set
            {
                this["laser_pwr_26"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_27
        {
            get
            {
                return ((float)(this["laser_pwr_27"]));
            }
            set
            {
                this["laser_pwr_27"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_28
        {
            get
            {
                return ((float)(this["laser_pwr_28"]));
            }
            set
            {
                this["laser_pwr_28"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_29
        {
            get
            {
                return ((float)(this["laser_pwr_29"]));
            }
            set
            {
                this["laser_pwr_29"] = value;
            }
        }

        /// <summary>
        /// Default 99 = 63 + 12 × 3.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("99")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_3
        {
            get
            {
                return ((float)(this["laser_pwr_3"]));
            }
            set
            {
                this["laser_pwr_3"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_30
        {
            get
            {
                return ((float)(this["laser_pwr_30"]));
            }
            set
            {
                this["laser_pwr_30"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_31
        {
            get
            {
                return ((float)(this["laser_pwr_31"]));
            }
            set
            {
                this["laser_pwr_31"] = value;
            }
        }

        /// <summary>
        /// Last laser power slot. Each table stops at 32 named settings, so a count above 32 has no
        /// slot to read.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_32
        {
            get
            {
                return ((float)(this["laser_pwr_32"]));
            }
            set
            {
                this["laser_pwr_32"] = value;
            }
        }

        /// <summary>
        /// Default 111 = 63 + 12 × 4.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("111")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_4
        {
            get
            {
                return ((float)(this["laser_pwr_4"]));
            }
            set
            {
                this["laser_pwr_4"] = value;
            }
        }

        /// <summary>
        /// Default 123 = 63 + 12 × 5.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("123")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_5
        {
            get
            {
                return ((float)(this["laser_pwr_5"]));
            }
            set
            {
                this["laser_pwr_5"] = value;
            }
        }

        /// <summary>
        /// Default 135 = 63 + 12 × 6.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("135")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_6
        {
            get
            {
                return ((float)(this["laser_pwr_6"]));
            }
            set
            {
                this["laser_pwr_6"] = value;
            }
        }

        /// <summary>
        /// Default 147 = 63 + 12 × 7.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("147")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_7
        {
            get
            {
                return ((float)(this["laser_pwr_7"]));
            }
            set
            {
                this["laser_pwr_7"] = value;
            }
        }

        /// <summary>
        /// Default 159 = 63 + 12 × 8, facing tint 128 at the same slot.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("159")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_8
        {
            get
            {
                return ((float)(this["laser_pwr_8"]));
            }
            set
            {
                this["laser_pwr_8"] = value;
            }
        }

        /// <summary>
        /// Default 171 = 63 + 12 × 9.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("171")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_pwr_9
        {
            get
            {
                return ((float)(this["laser_pwr_9"]));
            }
            set
            {
                this["laser_pwr_9"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool laser_scan_dot
        {
            get
            {
                return ((bool)(this["laser_scan_dot"]));
            }
            set
            {
                this["laser_scan_dot"] = value;
            }
        }

        /// <summary>
        /// Default 1500. laser_speedup_speed is 7000, about 4.7 times this.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1500")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_speed
        {
            get
            {
                return ((float)(this["laser_speed"]));
            }
            set
            {
                this["laser_speed"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool laser_speedup
        {
            get
            {
                return ((bool)(this["laser_speedup"]));
            }
            set
            {
                this["laser_speedup"] = value;
            }
        }

        /// <summary>
        /// Float, default 10, read together with laser_speedup and laser_speedup_speed.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_speedup_distance
        {
            get
            {
                return ((float)(this["laser_speedup_distance"]));
            }
            set
            {
                this["laser_speedup_distance"] = value;
            }
        }

        /// <summary>
        /// Default 7000, well above laser_speed at 1500.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7000")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float laser_speedup_speed
        {
            get
            {
                return ((float)(this["laser_speedup_speed"]));
            }
            set
            {
                this["laser_speedup_speed"] = value;
            }
        }

        /// <summary>
        /// Laser tint table, slots 1 to 32. For n = 1 to 16 the defaults follow 256 - 16 × n: slot
        /// 1 is 240, slot 8 is 128 and slot 16 is 0. The ramp never reaches 255, so its top sits
        /// one step of 16 below the byte maximum. Members appear in name order, so slot 10 comes
        /// before slot 2 in this file and the number in the name is the slot.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("240")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_1
        {
            get
            {
                return ((byte)(this["laser_tint_1"]));
            }
            set
            {
                this["laser_tint_1"] = value;
            }
        }

        /// <summary>
        /// Default 96 = 256 - 16 × 10.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("96")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_10
        {
            get
            {
                return ((byte)(this["laser_tint_10"]));
            }
            set
            {
                this["laser_tint_10"] = value;
            }
        }

        /// <summary>
        /// Default 80 = 256 - 16 × 11.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("80")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_11
        {
            get
            {
                return ((byte)(this["laser_tint_11"]));
            }
            set
            {
                this["laser_tint_11"] = value;
            }
        }

        /// <summary>
        /// Default 64 = 256 - 16 × 12.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("64")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_12
        {
            get
            {
                return ((byte)(this["laser_tint_12"]));
            }
            set
            {
                this["laser_tint_12"] = value;
            }
        }

        /// <summary>
        /// Default 48 = 256 - 16 × 13.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("48")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_13
        {
            get
            {
                return ((byte)(this["laser_tint_13"]));
            }
            set
            {
                this["laser_tint_13"] = value;
            }
        }

        /// <summary>
        /// Default 32 = 256 - 16 × 14.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("32")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_14
        {
            get
            {
                return ((byte)(this["laser_tint_14"]));
            }
            set
            {
                this["laser_tint_14"] = value;
            }
        }

        /// <summary>
        /// Default 16 = 256 - 16 × 15.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("16")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_15
        {
            get
            {
                return ((byte)(this["laser_tint_15"]));
            }
            set
            {
                this["laser_tint_15"] = value;
            }
        }

        /// <summary>
        /// Default 0 = 256 - 16 × 16. This is the last filled slot, where the default count of 16
        /// ends.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_16
        {
            get
            {
                return ((byte)(this["laser_tint_16"]));
            }
            set
            {
                this["laser_tint_16"] = value;
            }
        }

        /// <summary>
        /// Slots 17 to 32 of the laser tint table default to 0, the same value as slot 16. Until
        /// they are set they cannot be told apart from the darkest default level.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_17
        {
            get
            {
                return ((byte)(this["laser_tint_17"]));
            }
            set
            {
                this["laser_tint_17"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_18
        {
            get
            {
                return ((byte)(this["laser_tint_18"]));
            }
            set
            {
                this["laser_tint_18"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_19
        {
            get
            {
                return ((byte)(this["laser_tint_19"]));
            }
            set
            {
                this["laser_tint_19"] = value;
            }
        }

        /// <summary>
        /// Default 224 = 256 - 16 × 2.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("224")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_2
        {
            get
            {
                return ((byte)(this["laser_tint_2"]));
            }
            set
            {
                this["laser_tint_2"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_20
        {
            get
            {
                return ((byte)(this["laser_tint_20"]));
            }
            set
            {
                this["laser_tint_20"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_21
        {
            get
            {
                return ((byte)(this["laser_tint_21"]));
            }
            set
            {
                this["laser_tint_21"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_22
        {
            get
            {
                return ((byte)(this["laser_tint_22"]));
            }
            set
            {
                this["laser_tint_22"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_23
        {
            get
            {
                return ((byte)(this["laser_tint_23"]));
            }
            set
            {
                this["laser_tint_23"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_24
        {
            get
            {
                return ((byte)(this["laser_tint_24"]));
            }
            set
            {
                this["laser_tint_24"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_25
        {
            get
            {
                return ((byte)(this["laser_tint_25"]));
            }
            set
            {
                this["laser_tint_25"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_26
        {
            get
            {
                return ((byte)(this["laser_tint_26"]));
            }
            set
            {
                this["laser_tint_26"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_27
        {
            get
            {
                return ((byte)(this["laser_tint_27"]));
            }
            set
            {
                this["laser_tint_27"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_28
        {
            get
            {
                return ((byte)(this["laser_tint_28"]));
            }
            set
            {
                this["laser_tint_28"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_29
        {
            get
            {
                return ((byte)(this["laser_tint_29"]));
            }
            set
            {
                this["laser_tint_29"] = value;
            }
        }

        /// <summary>
        /// Default 208 = 256 - 16 × 3.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("208")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_3
        {
            get
            {
                return ((byte)(this["laser_tint_3"]));
            }
            set
            {
                this["laser_tint_3"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_30
        {
            get
            {
                return ((byte)(this["laser_tint_30"]));
            }
            set
            {
                this["laser_tint_30"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_31
        {
            get
            {
                return ((byte)(this["laser_tint_31"]));
            }
            set
            {
                this["laser_tint_31"] = value;
            }
        }

        /// <summary>
        /// Last laser tint slot, 32. No setting exists past it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_32
        {
            get
            {
                return ((byte)(this["laser_tint_32"]));
            }
            set
            {
                this["laser_tint_32"] = value;
            }
        }

        /// <summary>
        /// Default 192 = 256 - 16 × 4.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("192")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_4
        {
            get
            {
                return ((byte)(this["laser_tint_4"]));
            }
            set
            {
                this["laser_tint_4"] = value;
            }
        }

        /// <summary>
        /// Default 176 = 256 - 16 × 5.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("176")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_5
        {
            get
            {
                return ((byte)(this["laser_tint_5"]));
            }
            set
            {
                this["laser_tint_5"] = value;
            }
        }

        /// <summary>
        /// Default 160 = 256 - 16 × 6.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("160")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_6
        {
            get
            {
                return ((byte)(this["laser_tint_6"]));
            }
            set
            {
                this["laser_tint_6"] = value;
            }
        }

        /// <summary>
        /// Default 144 = 256 - 16 × 7.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("144")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_7
        {
            get
            {
                return ((byte)(this["laser_tint_7"]));
            }
            set
            {
                this["laser_tint_7"] = value;
            }
        }

        /// <summary>
        /// Default 128 = 256 - 16 × 8, the midpoint of the default laser ramp.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("128")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_8
        {
            get
            {
                return ((byte)(this["laser_tint_8"]));
            }
            set
            {
                this["laser_tint_8"] = value;
            }
        }

        /// <summary>
        /// Default 112 = 256 - 16 × 9.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("112")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte laser_tint_9
        {
            get
            {
                return ((byte)(this["laser_tint_9"]));
            }
            set
            {
                this["laser_tint_9"] = value;
            }
        }

        /// <summary>
        /// Number of laser tint levels, default 16. Only slots 1 to 16 of the tint and power tables
        /// carry a ramp, and slots 17 to 32 hold 0, so the default count covers exactly the filled
        /// part.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("16")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int laser_tint_count
        {
            get
            {
                return ((int)(this["laser_tint_count"]));
            }
            set
            {
                this["laser_tint_count"] = value;
            }
        }

        /// <summary>
        /// The default is the literal text &lt;default&gt;, angle brackets included. Code comparing
        /// a preset name against it must use exactly that text.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<default>")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string laser_tint_preset
        {
            get
            {
                return ((string)(this["laser_tint_preset"]));
            }
            set
            {
                this["laser_tint_preset"] = value;
            }
        }

        /// <summary>
        /// Int, so any rate can be stored, default 115200. At 10 bits on the wire per byte, which
        /// is 8 data bits, one start bit and one stop bit, that moves at most 11520 bytes per
        /// second.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("115200")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int serial_baudRate
        {
            get
            {
                return ((int)(this["serial_baudRate"]));
            }
            set
            {
                this["serial_baudRate"] = value;
            }
        }

        /// <summary>
        /// Default is the text COM1. The saved name is kept as given, so a port that is gone by the
        /// next session is still read back here.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("COM1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string serial_portName
        {
            get
            {
                return ((string)(this["serial_portName"]));
            }
            set
            {
                this["serial_portName"] = value;
            }
        }

        /// <summary>
        /// Int, default 2.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int wire_clean_cycles
        {
            get
            {
                return ((int)(this["wire_clean_cycles"]));
            }
            set
            {
                this["wire_clean_cycles"] = value;
            }
        }

        /// <summary>
        /// Default 8000, twice wire_spd_1 and the highest speed default in the class.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("8000")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_clean_spd
        {
            get
            {
                return ((float)(this["wire_clean_spd"]));
            }
            set
            {
                this["wire_clean_spd"] = value;
            }
        }

        /// <summary>
        /// Byte, default 0. The two values below, 500 and 2, are separate settings, so both are
        /// kept whichever strategy value is stored.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_clean_strategy
        {
            get
            {
                return ((byte)(this["wire_clean_strategy"]));
            }
            set
            {
                this["wire_clean_strategy"] = value;
            }
        }

        /// <summary>
        /// Float, default 500.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("500")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_clean_strategy_distance_val
        {
            get
            {
                return ((float)(this["wire_clean_strategy_distance_val"]));
            }
            set
            {
                this["wire_clean_strategy_distance_val"] = value;
            }
        }

        /// <summary>
        /// Int, default 2.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int wire_clean_strategy_skip_rows_val
        {
            get
            {
                return ((int)(this["wire_clean_strategy_skip_rows_val"]));
            }
            set
            {
                this["wire_clean_strategy_skip_rows_val"] = value;
            }
        }

        /// <summary>
        /// Byte, default 1.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_clean_strip_pos
        {
            get
            {
                return ((byte)(this["wire_clean_strip_pos"]));
            }
            set
            {
                this["wire_clean_strip_pos"] = value;
            }
        }

        /// <summary>
        /// Default 1500, the same number as laser_speed but a separate setting.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1500")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_clean_strip_speed
        {
            get
            {
                return ((float)(this["wire_clean_strip_speed"]));
            }
            set
            {
                this["wire_clean_strip_speed"] = value;
            }
        }

        /// <summary>
        /// Float, default 20, four times wire_clean_width's default of 5.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_clean_strip_width
        {
            get
            {
                return ((float)(this["wire_clean_strip_width"]));
            }
            set
            {
                this["wire_clean_strip_width"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_clean_width
        {
            get
            {
                return ((float)(this["wire_clean_width"]));
            }
            set
            {
                this["wire_clean_width"] = value;
            }
        }

        /// <summary>
        /// Float, default 7.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("7")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_heat_delay
        {
            get
            {
                return ((float)(this["wire_heat_delay"]));
            }
            set
            {
                this["wire_heat_delay"] = value;
            }
        }

        /// <summary>
        /// Int, default 1, independent of laser_origin's default of 3.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int wire_origin
        {
            get
            {
                return ((int)(this["wire_origin"]));
            }
            set
            {
                this["wire_origin"] = value;
            }
        }

        /// <summary>
        /// Defaults to True, while wire_unidir defaults to False. The two are stored apart.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool wire_right_to_left
        {
            get
            {
                return ((bool)(this["wire_right_to_left"]));
            }
            set
            {
                this["wire_right_to_left"] = value;
            }
        }

        /// <summary>
        /// Wire speed table, 32 slots. Defaults fall from 4000 at slot 1 to 350 at slot 16 with
        /// shrinking gaps: 1180 between slots 1 and 2, but only 22 between slots 15 and 16. Read
        /// against wire_tint at the same slot, tint 255 meets the highest speed and tint 0 the
        /// lowest. No single formula produces these numbers, so each slot's default has to be kept
        /// as written.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4000")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_1
        {
            get
            {
                return ((float)(this["wire_spd_1"]));
            }
            set
            {
                this["wire_spd_1"] = value;
            }
        }

        /// <summary>
        /// Default 627, 97 below slot 9.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("627")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_10
        {
            get
            {
                return ((float)(this["wire_spd_10"]));
            }
            set
            {
                this["wire_spd_10"] = value;
            }
        }

        /// <summary>
        /// Default 550, 77 below slot 10.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("550")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_11
        {
            get
            {
                return ((float)(this["wire_spd_11"]));
            }
            set
            {
                this["wire_spd_11"] = value;
            }
        }

        /// <summary>
        /// Default 490, 60 below slot 11.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("490")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_12
        {
            get
            {
                return ((float)(this["wire_spd_12"]));
            }
            set
            {
                this["wire_spd_12"] = value;
            }
        }

        /// <summary>
        /// Default 440, 50 below slot 12.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("440")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_13
        {
            get
            {
                return ((float)(this["wire_spd_13"]));
            }
            set
            {
                this["wire_spd_13"] = value;
            }
        }

        /// <summary>
        /// Default 402, 38 below slot 13.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("402")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_14
        {
            get
            {
                return ((float)(this["wire_spd_14"]));
            }
            set
            {
                this["wire_spd_14"] = value;
            }
        }

        /// <summary>
        /// Default 372, 30 below slot 14.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("372")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_15
        {
            get
            {
                return ((float)(this["wire_spd_15"]));
            }
            set
            {
                this["wire_spd_15"] = value;
            }
        }

        /// <summary>
        /// Default 350, 22 below slot 15. This is the slowest filled default, about 4000 / 350 ≈
        /// 11.4 times slower than slot 1.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("350")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_16
        {
            get
            {
                return ((float)(this["wire_spd_16"]));
            }
            set
            {
                this["wire_spd_16"] = value;
            }
        }

        /// <summary>
        /// Slots 17 to 32 of the wire speed table default to 0, below the smallest filled default
        /// of 350 at slot 16.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_17
        {
            get
            {
                return ((float)(this["wire_spd_17"]));
            }
            set
            {
                this["wire_spd_17"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_18
        {
            get
            {
                return ((float)(this["wire_spd_18"]));
            }
            set
            {
                this["wire_spd_18"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_19
        {
            get
            {
                return ((float)(this["wire_spd_19"]));
            }
            set
            {
                this["wire_spd_19"] = value;
            }
        }

        /// <summary>
        /// Default 2820, 1180 below slot 1 and the largest gap in the table.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2820")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_2
        {
            get
            {
                return ((float)(this["wire_spd_2"]));
            }
            set
            {
                this["wire_spd_2"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_20
        {
            get
            {
                return ((float)(this["wire_spd_20"]));
            }
            set
            {
                this["wire_spd_20"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_21
        {
            get
            {
                return ((float)(this["wire_spd_21"]));
            }
            set
            {
                this["wire_spd_21"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_22
        {
            get
            {
                return ((float)(this["wire_spd_22"]));
            }
            set
            {
                this["wire_spd_22"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_23
        {
            get
            {
                return ((float)(this["wire_spd_23"]));
            }
            set
            {
                this["wire_spd_23"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_24
        {
            get
            {
                return ((float)(this["wire_spd_24"]));
            }
            set
            {
                this["wire_spd_24"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_25
        {
            get
            {
                return ((float)(this["wire_spd_25"]));
            }
            set
            {
                this["wire_spd_25"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_26
        {
            get
            {
                return ((float)(this["wire_spd_26"]));
            }
            set
            {
                this["wire_spd_26"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_27
        {
            get
            {
                return ((float)(this["wire_spd_27"]));
            }
            set
            {
                this["wire_spd_27"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_28
        {
            get
            {
                return ((float)(this["wire_spd_28"]));
            }
            set
            {
                this["wire_spd_28"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_29
        {
            get
            {
                return ((float)(this["wire_spd_29"]));
            }
            set
            {
                this["wire_spd_29"] = value;
            }
        }

        /// <summary>
        /// Default 2240, 580 below slot 2.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("2240")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_3
        {
            get
            {
                return ((float)(this["wire_spd_3"]));
            }
            set
            {
                this["wire_spd_3"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_30
        {
            get
            {
                return ((float)(this["wire_spd_30"]));
            }
            set
            {
                this["wire_spd_30"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_31
        {
            get
            {
                return ((float)(this["wire_spd_31"]));
            }
            set
            {
                this["wire_spd_31"] = value;
            }
        }

        /// <summary>
        /// Last wire speed slot, 32. No setting exists past it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_32
        {
            get
            {
                return ((float)(this["wire_spd_32"]));
            }
            set
            {
                this["wire_spd_32"] = value;
            }
        }

        /// <summary>
        /// Default 1800, 440 below slot 3.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1800")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_4
        {
            get
            {
                return ((float)(this["wire_spd_4"]));
            }
            set
            {
                this["wire_spd_4"] = value;
            }
        }

        /// <summary>
        /// Default 1465, 335 below slot 4.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1465")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_5
        {
            get
            {
                return ((float)(this["wire_spd_5"]));
            }
            set
            {
                this["wire_spd_5"] = value;
            }
        }

        /// <summary>
        /// Default 1200, 265 below slot 5.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1200")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_6
        {
            get
            {
                return ((float)(this["wire_spd_6"]));
            }
            set
            {
                this["wire_spd_6"] = value;
            }
        }

        /// <summary>
        /// Default 1000, 200 below slot 6, a quarter of slot 1.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_7
        {
            get
            {
                return ((float)(this["wire_spd_7"]));
            }
            set
            {
                this["wire_spd_7"] = value;
            }
        }

        /// <summary>
        /// Default 850, 150 below slot 7.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("850")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_8
        {
            get
            {
                return ((float)(this["wire_spd_8"]));
            }
            set
            {
                this["wire_spd_8"] = value;
            }
        }

        /// <summary>
        /// Default 724, 126 below slot 8.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("724")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public float wire_spd_9
        {
            get
            {
                return ((float)(this["wire_spd_9"]));
            }
            set
            {
                this["wire_spd_9"] = value;
            }
        }

        /// <summary>
        /// Wire tint table, 32 slots. For n = 1 to 16 the defaults follow 255 - 17 × (n - 1): slot
        /// 1 is 255, slot 9 is 119 and slot 16 is 0. Unlike the laser ramp, this one spans the
        /// whole byte range, because 255 splits into exactly 15 steps of 17.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_1
        {
            get
            {
                return ((byte)(this["wire_tint_1"]));
            }
            set
            {
                this["wire_tint_1"] = value;
            }
        }

        /// <summary>
        /// Default 102 = 255 - 17 × 9.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("102")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_10
        {
            get
            {
                return ((byte)(this["wire_tint_10"]));
            }
            set
            {
                this["wire_tint_10"] = value;
            }
        }

        /// <summary>
        /// Default 85 = 255 - 17 × 10.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("85")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_11
        {
            get
            {
                return ((byte)(this["wire_tint_11"]));
            }
            set
            {
                this["wire_tint_11"] = value;
            }
        }

        /// <summary>
        /// Default 68 = 255 - 17 × 11.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("68")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_12
        {
            get
            {
                return ((byte)(this["wire_tint_12"]));
            }
            set
            {
                this["wire_tint_12"] = value;
            }
        }

        /// <summary>
        /// Default 51 = 255 - 17 × 12.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("51")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_13
        {
            get
            {
                return ((byte)(this["wire_tint_13"]));
            }
            set
            {
                this["wire_tint_13"] = value;
            }
        }

        /// <summary>
        /// Default 34 = 255 - 17 × 13.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("34")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_14
        {
            get
            {
                return ((byte)(this["wire_tint_14"]));
            }
            set
            {
                this["wire_tint_14"] = value;
            }
        }

        /// <summary>
        /// Default 17 = 255 - 17 × 14.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("17")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_15
        {
            get
            {
                return ((byte)(this["wire_tint_15"]));
            }
            set
            {
                this["wire_tint_15"] = value;
            }
        }

        /// <summary>
        /// Default 0 = 255 - 17 × 15, the last filled slot.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_16
        {
            get
            {
                return ((byte)(this["wire_tint_16"]));
            }
            set
            {
                this["wire_tint_16"] = value;
            }
        }

        /// <summary>
        /// Slots 17 to 32 of the wire tint table default to 0, the same value as slot 16.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_17
        {
            get
            {
                return ((byte)(this["wire_tint_17"]));
            }
            set
            {
                this["wire_tint_17"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_18
        {
            get
            {
                return ((byte)(this["wire_tint_18"]));
            }
            set
            {
                this["wire_tint_18"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_19
        {
            get
            {
                return ((byte)(this["wire_tint_19"]));
            }
            set
            {
                this["wire_tint_19"] = value;
            }
        }

        /// <summary>
        /// Default 238 = 255 - 17 × 1.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("238")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_2
        {
            get
            {
                return ((byte)(this["wire_tint_2"]));
            }
            set
            {
                this["wire_tint_2"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_20
        {
            get
            {
                return ((byte)(this["wire_tint_20"]));
            }
            set
            {
                this["wire_tint_20"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_21
        {
            get
            {
                return ((byte)(this["wire_tint_21"]));
            }
            set
            {
                this["wire_tint_21"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_22
        {
            get
            {
                return ((byte)(this["wire_tint_22"]));
            }
            set
            {
                this["wire_tint_22"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_23
        {
            get
            {
                return ((byte)(this["wire_tint_23"]));
            }
            set
            {
                this["wire_tint_23"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_24
        {
            get
            {
                return ((byte)(this["wire_tint_24"]));
            }
            set
            {
                this["wire_tint_24"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_25
        {
            get
            {
                return ((byte)(this["wire_tint_25"]));
            }
            set
            {
                this["wire_tint_25"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_26
        {
            get
            {
                return ((byte)(this["wire_tint_26"]));
            }
            set
            {
                this["wire_tint_26"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_27
        {
            get
            {
                return ((byte)(this["wire_tint_27"]));
            }
            set
            {
                this["wire_tint_27"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_28
        {
            get
            {
                return ((byte)(this["wire_tint_28"]));
            }
            set
            {
                this["wire_tint_28"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_29
        {
            get
            {
                return ((byte)(this["wire_tint_29"]));
            }
            set
            {
                this["wire_tint_29"] = value;
            }
        }

        /// <summary>
        /// Default 221 = 255 - 17 × 2.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("221")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_3
        {
            get
            {
                return ((byte)(this["wire_tint_3"]));
            }
            set
            {
                this["wire_tint_3"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_30
        {
            get
            {
                return ((byte)(this["wire_tint_30"]));
            }
            set
            {
                this["wire_tint_30"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_31
        {
            get
            {
                return ((byte)(this["wire_tint_31"]));
            }
            set
            {
                this["wire_tint_31"] = value;
            }
        }

        /// <summary>
        /// Last wire tint slot, 32. No setting exists past it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_32
        {
            get
            {
                return ((byte)(this["wire_tint_32"]));
            }
            set
            {
                this["wire_tint_32"] = value;
            }
        }

        /// <summary>
        /// Default 204 = 255 - 17 × 3.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("204")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_4
        {
            get
            {
                return ((byte)(this["wire_tint_4"]));
            }
            set
            {
                this["wire_tint_4"] = value;
            }
        }

        /// <summary>
        /// Default 187 = 255 - 17 × 4.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("187")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_5
        {
            get
            {
                return ((byte)(this["wire_tint_5"]));
            }
            set
            {
                this["wire_tint_5"] = value;
            }
        }

        /// <summary>
        /// Default 170 = 255 - 17 × 5.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("170")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_6
        {
            get
            {
                return ((byte)(this["wire_tint_6"]));
            }
            set
            {
                this["wire_tint_6"] = value;
            }
        }

        /// <summary>
        /// Default 153 = 255 - 17 × 6.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("153")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_7
        {
            get
            {
                return ((byte)(this["wire_tint_7"]));
            }
            set
            {
                this["wire_tint_7"] = value;
            }
        }

        /// <summary>
        /// Default 136 = 255 - 17 × 7.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("136")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_8
        {
            get
            {
                return ((byte)(this["wire_tint_8"]));
            }
            set
            {
                this["wire_tint_8"] = value;
            }
        }

        /// <summary>
        /// Default 119 = 255 - 17 × 8.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("119")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public byte wire_tint_9
        {
            get
            {
                return ((byte)(this["wire_tint_9"]));
            }
            set
            {
                this["wire_tint_9"] = value;
            }
        }

        /// <summary>
        /// Number of wire tint levels, default 16, matching the sixteen filled slots of the wire
        /// tint and speed tables. Slots 17 to 32 of both tables hold 0 until set.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("16")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public int wire_tint_count
        {
            get
            {
                return ((int)(this["wire_tint_count"]));
            }
            set
            {
                this["wire_tint_count"] = value;
            }
        }

        /// <summary>
        /// Same literal default text &lt;default&gt; as laser_tint_preset, stored apart so the two
        /// tables keep separate preset names.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<default>")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string wire_tint_preset
        {
            get
            {
                return ((string)(this["wire_tint_preset"]));
            }
            set
            {
                this["wire_tint_preset"] = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool wire_unidir
        {
            get
            {
                return ((bool)(this["wire_unidir"]));
            }
            set
            {
                this["wire_unidir"] = value;
            }
        }
    }
}
