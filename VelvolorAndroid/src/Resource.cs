/*
 * Gives fixed integer values to names, as compile-time constants nested in Resource.Dimension,
 * with no methods and no shared state. The 1911 constants fill the unbroken range 2131492864
 * through 2131494774, and each value is used once. Names are declared in text order, so the order
 * of declaration does not follow the order of values. Because they are const, any code that reads
 * them gets the number copied in when it is compiled, so a changed value only reaches callers that
 * are rebuilt against this class.
 */
namespace Velvolor.Android
{
	public partial class Resource
	{
		
		public  partial   class Dimension
		{
			
			/// <summary>
			/// The abc_ names are 74 constants whose values fill 2131492864 to 2131492937 with no
			/// gaps. From this one (2131492876) onward they mostly rise by one with each
			/// declaration, for example the next name gets 2131492877. The lowest twelve values
			/// (2131492864 to 2131492875) are spread among names declared elsewhere in the group.
			/// </summary>
			public const int abc_action_bar_content_inset_material = 2131492876;
			
			public const int abc_action_bar_content_inset_with_nav = 2131492877;
			
			/// <summary>
			/// At 2131492865 this breaks the rising run: it is declared third, yet only
			/// abc_alert_dialog_button_bar_height (2131492864) has a lower value in the whole
			/// class.
			/// </summary>
			public const int abc_action_bar_default_height_material = 2131492865;
			
			public const int abc_action_bar_default_padding_end_material = 2131492878;
			
			public const int abc_action_bar_default_padding_start_material = 2131492879;
			
			/// <summary>
			/// This is 2131492881 and not 2131492880, because 2131492880 belongs to
			/// abc_switch_padding, which is declared much further down by name.
			/// </summary>
			public const int abc_action_bar_elevation_material = 2131492881;
			
			public const int abc_action_bar_icon_vertical_padding_material = 2131492882;
			
			public const int abc_action_bar_overflow_padding_end_material = 2131492883;
			
			public const int abc_action_bar_overflow_padding_start_material = 2131492884;
			
			/// <summary>
			/// Another member of the low run: 2131492866 sits between
			/// abc_action_bar_default_height_material (2131492865) and
			/// abc_text_size_subtitle_material_toolbar (2131492867).
			/// </summary>
			public const int abc_action_bar_progress_bar_size = 2131492866;
			
			/// <summary>
			/// The rising sequence resumes here at 2131492885, one past
			/// abc_action_bar_overflow_padding_start_material (2131492884), because
			/// abc_action_bar_progress_bar_size above took a low value.
			/// </summary>
			public const int abc_action_bar_stacked_max_height = 2131492885;
			
			public const int abc_action_bar_stacked_tab_max_width = 2131492886;
			
			public const int abc_action_bar_subtitle_bottom_margin_material = 2131492887;
			
			public const int abc_action_bar_subtitle_top_margin_material = 2131492888;
			
			public const int abc_action_button_min_height_material = 2131492889;
			
			public const int abc_action_button_min_width_material = 2131492890;
			
			public const int abc_action_button_min_width_overflow_material = 2131492891;
			
			/// <summary>
			/// This is the smallest value in the class, 2131492864, the lower bound of the range
			/// that all 1911 constants share.
			/// </summary>
			public const int abc_alert_dialog_button_bar_height = 2131492864;
			
			/// <summary>
			/// Rising order picks up again at 2131492892, one past
			/// abc_action_button_min_width_overflow_material (2131492891), after the low value
			/// above.
			/// </summary>
			public const int abc_button_inset_horizontal_material = 2131492892;
			
			public const int abc_button_inset_vertical_material = 2131492893;
			
			public const int abc_button_padding_horizontal_material = 2131492894;
			
			public const int abc_button_padding_vertical_material = 2131492895;
			
			public const int abc_cascading_menus_min_smallest_width = 2131492896;
			
			/// <summary>
			/// The seven values 2131492869 through 2131492875 go to this name, the four
			/// abc_dialog_fixed_ names and the two abc_dialog_min_width_ names, in that declared
			/// order, even though other names are declared between them.
			/// </summary>
			public const int abc_config_prefDialogWidth = 2131492869;
			
			public const int abc_control_corner_material = 2131492897;
			
			public const int abc_control_inset_material = 2131492898;
			
			public const int abc_control_padding_material = 2131492899;
			
			/// <summary>
			/// With 2131492870 this continues the low run started by abc_config_prefDialogWidth
			/// (2131492869); the four fixed height and width names hold 2131492870 to 2131492873 in
			/// declared order.
			/// </summary>
			public const int abc_dialog_fixed_height_major = 2131492870;
			
			public const int abc_dialog_fixed_height_minor = 2131492871;
			
			public const int abc_dialog_fixed_width_major = 2131492872;
			
			public const int abc_dialog_fixed_width_minor = 2131492873;
			
			/// <summary>
			/// The rising order resumes at 2131492900, one past abc_control_padding_material
			/// (2131492899), after the four fixed-size names above.
			/// </summary>
			public const int abc_dialog_list_padding_bottom_no_buttons = 2131492900;
			
			public const int abc_dialog_list_padding_top_no_title = 2131492901;
			
			/// <summary>
			/// Together with abc_dialog_min_width_minor (2131492875) this ends the low run. The
			/// next value up, 2131492876, is abc_action_bar_content_inset_material at the top of
			/// the group.
			/// </summary>
			public const int abc_dialog_min_width_major = 2131492874;
			
			public const int abc_dialog_min_width_minor = 2131492875;
			
			/// <summary>
			/// Back in the rising run at 2131492902, one past abc_dialog_list_padding_top_no_title
			/// (2131492901), after the two min-width names.
			/// </summary>
			public const int abc_dialog_padding_material = 2131492902;
			
			public const int abc_dialog_padding_top_material = 2131492903;
			
			public const int abc_dialog_title_divider_material = 2131492904;
			
			/// <summary>
			/// Do not confuse this with disabled_alpha_material_dark further down: the names differ
			/// only in the abc_ prefix, and their values (2131492905 and 2131492938) are distinct.
			/// </summary>
			public const int abc_disabled_alpha_material_dark = 2131492905;
			
			public const int abc_disabled_alpha_material_light = 2131492906;
			
			public const int abc_dropdownitem_icon_width = 2131492907;
			
			public const int abc_dropdownitem_text_padding_left = 2131492908;
			
			public const int abc_dropdownitem_text_padding_right = 2131492909;
			
			public const int abc_edit_text_inset_bottom_material = 2131492910;
			
			public const int abc_edit_text_inset_horizontal_material = 2131492911;
			
			public const int abc_edit_text_inset_top_material = 2131492912;
			
			public const int abc_floating_window_z = 2131492913;
			
			public const int abc_list_item_padding_horizontal_material = 2131492914;
			
			public const int abc_panel_menu_list_width = 2131492915;
			
			public const int abc_progress_bar_height_material = 2131492916;
			
			public const int abc_search_view_preferred_height = 2131492917;
			
			public const int abc_search_view_preferred_width = 2131492918;
			
			public const int abc_seekbar_track_background_height_material = 2131492919;
			
			public const int abc_seekbar_track_progress_height_material = 2131492920;
			
			public const int abc_select_dialog_padding_start_material = 2131492921;
			
			/// <summary>
			/// At 2131492880 this fills the single gap between
			/// abc_action_bar_default_padding_start_material (2131492879) and
			/// abc_action_bar_elevation_material (2131492881), although it is declared far below
			/// both.
			/// </summary>
			public const int abc_switch_padding = 2131492880;
			
			/// <summary>
			/// The text-size names hold 2131492922 through 2131492937 in declared order, except for
			/// the two _toolbar names, which take 2131492867 and 2131492868.
			/// </summary>
			public const int abc_text_size_body_1_material = 2131492922;
			
			public const int abc_text_size_body_2_material = 2131492923;
			
			public const int abc_text_size_button_material = 2131492924;
			
			public const int abc_text_size_caption_material = 2131492925;
			
			public const int abc_text_size_display_1_material = 2131492926;
			
			public const int abc_text_size_display_2_material = 2131492927;
			
			public const int abc_text_size_display_3_material = 2131492928;
			
			public const int abc_text_size_display_4_material = 2131492929;
			
			public const int abc_text_size_headline_material = 2131492930;
			
			public const int abc_text_size_large_material = 2131492931;
			
			public const int abc_text_size_medium_material = 2131492932;
			
			public const int abc_text_size_menu_header_material = 2131492933;
			
			public const int abc_text_size_menu_material = 2131492934;
			
			public const int abc_text_size_small_material = 2131492935;
			
			public const int abc_text_size_subhead_material = 2131492936;
			
			/// <summary>
			/// Its value 2131492867 belongs to the low run near the start of the group, not to the
			/// 2131492922 to 2131492937 text-size run around it.
			/// </summary>
			public const int abc_text_size_subtitle_material_toolbar = 2131492867;
			
			/// <summary>
			/// At 2131492937 this is the highest abc_ value. The next number, 2131492938, goes to
			/// disabled_alpha_material_dark.
			/// </summary>
			public const int abc_text_size_title_material = 2131492937;
			
			/// <summary>
			/// At 2131492868 this is the last member of the low run. It is declared after the
			/// highest abc_ value, so neither the last declared name nor the highest value is a
			/// reliable place to read the end of the group.
			/// </summary>
			public const int abc_text_size_title_material_toolbar = 2131492868;
			
			/// <summary>
			/// The five compat_ names hold 2131492959 through 2131492963 in declared order. That
			/// run sits between notification_media_narrow_margin (2131492958) and
			/// notification_action_icon_size (2131492964), so the notification values are split
			/// around it.
			/// </summary>
			public const int compat_button_inset_horizontal_material = 2131492959;
			
			public const int compat_button_inset_vertical_material = 2131492960;
			
			public const int compat_button_padding_horizontal_material = 2131492961;
			
			public const int compat_button_padding_vertical_material = 2131492962;
			
			/// <summary>
			/// This closes the compat_ run at 2131492963. The next value, 2131492964, goes to
			/// notification_action_icon_size.
			/// </summary>
			public const int compat_control_corner_material = 2131492963;
			
			/// <summary>
			/// Every dimenN constant equals 2131492974 + N for N from 1 to 800. For example dimen1
			/// = 2131492975 and dimen10 = 2131492984. Names are sorted as text, so dimen10 and
			/// dimen100 come right after dimen1 even though their values are 9 and 99 higher.
			/// </summary>
			public const int dimen1 = 2131492975;
			
			/// <summary>
			/// 2131492974 + 10 = 2131492984. dimen100 through dimen109 are declared between this
			/// and dimen11 because the text sort compares characters, not numbers.
			/// </summary>
			public const int dimen10 = 2131492984;
			
			/// <summary>
			/// 2131492974 + 100 = 2131493074, exactly 100 above dimen1's value minus one. This
			/// starts a run up to dimen109 (2131493083) before dimen11 (2131492985) drops back
			/// down.
			/// </summary>
			public const int dimen100 = 2131493074;
			
			public const int dimen101 = 2131493075;
			
			public const int dimen102 = 2131493076;
			
			public const int dimen103 = 2131493077;
			
			public const int dimen104 = 2131493078;
			
			public const int dimen105 = 2131493079;
			
			public const int dimen106 = 2131493080;
			
			public const int dimen107 = 2131493081;
			
			public const int dimen108 = 2131493082;
			
			public const int dimen109 = 2131493083;
			
			/// <summary>
			/// The value drops from 2131493083 (dimen109) to 2131492985 here, showing that
			/// declaration order is by text and value order is by number.
			/// </summary>
			public const int dimen11 = 2131492985;
			
			public const int dimen110 = 2131493084;
			
			public const int dimen111 = 2131493085;
			
			public const int dimen112 = 2131493086;
			
			public const int dimen113 = 2131493087;
			
			public const int dimen114 = 2131493088;
			
			public const int dimen115 = 2131493089;
			
			public const int dimen116 = 2131493090;
			
			public const int dimen117 = 2131493091;
			
			public const int dimen118 = 2131493092;
			
			public const int dimen119 = 2131493093;
			
			/// <summary>
			/// 2131492974 + 12 = 2131492986, declared after dimen129 (2131493103) for the same
			/// text-sort reason.
			/// </summary>
			public const int dimen12 = 2131492986;
			
			public const int dimen120 = 2131493094;
			
			public const int dimen121 = 2131493095;
			
			public const int dimen122 = 2131493096;
			
			public const int dimen123 = 2131493097;
			
			public const int dimen124 = 2131493098;
			
			public const int dimen125 = 2131493099;
			
			public const int dimen126 = 2131493100;
			
			public const int dimen127 = 2131493101;
			
			public const int dimen128 = 2131493102;
			
			public const int dimen129 = 2131493103;
			
			public const int dimen13 = 2131492987;
			
			public const int dimen130 = 2131493104;
			
			public const int dimen131 = 2131493105;
			
			public const int dimen132 = 2131493106;
			
			public const int dimen133 = 2131493107;
			
			public const int dimen134 = 2131493108;
			
			public const int dimen135 = 2131493109;
			
			public const int dimen136 = 2131493110;
			
			public const int dimen137 = 2131493111;
			
			public const int dimen138 = 2131493112;
			
			public const int dimen139 = 2131493113;
			
			public const int dimen14 = 2131492988;
			
			public const int dimen140 = 2131493114;
			
			public const int dimen141 = 2131493115;
			
			public const int dimen142 = 2131493116;
			
			public const int dimen143 = 2131493117;
			
			public const int dimen144 = 2131493118;
			
			public const int dimen145 = 2131493119;
			
			public const int dimen146 = 2131493120;
			
			public const int dimen147 = 2131493121;
			
			public const int dimen148 = 2131493122;
			
			public const int dimen149 = 2131493123;
			
			public const int dimen15 = 2131492989;
			
			public const int dimen150 = 2131493124;
			
			public const int dimen151 = 2131493125;
			
			public const int dimen152 = 2131493126;
			
			public const int dimen153 = 2131493127;
			
			public const int dimen154 = 2131493128;
			
			public const int dimen155 = 2131493129;
			
			public const int dimen156 = 2131493130;
			
			public const int dimen157 = 2131493131;
			
			public const int dimen158 = 2131493132;
			
			public const int dimen159 = 2131493133;
			
			/// <summary>
			/// 2131492974 + 16 = 2131492990. Each two-digit dimenN is followed by its ten
			/// three-digit forms, here dimen160 to dimen169.
			/// </summary>
			public const int dimen16 = 2131492990;
			
			public const int dimen160 = 2131493134;
			
			public const int dimen161 = 2131493135;
			
			public const int dimen162 = 2131493136;
			
			public const int dimen163 = 2131493137;
			
			public const int dimen164 = 2131493138;
			
			public const int dimen165 = 2131493139;
			
			public const int dimen166 = 2131493140;
			
			public const int dimen167 = 2131493141;
			
			public const int dimen168 = 2131493142;
			
			public const int dimen169 = 2131493143;
			
			public const int dimen17 = 2131492991;
			
			public const int dimen170 = 2131493144;
			
			public const int dimen171 = 2131493145;
			
			public const int dimen172 = 2131493146;
			
			public const int dimen173 = 2131493147;
			
			public const int dimen174 = 2131493148;
			
			public const int dimen175 = 2131493149;
			
			public const int dimen176 = 2131493150;
			
			public const int dimen177 = 2131493151;
			
			public const int dimen178 = 2131493152;
			
			public const int dimen179 = 2131493153;
			
			public const int dimen18 = 2131492992;
			
			public const int dimen180 = 2131493154;
			
			public const int dimen181 = 2131493155;
			
			public const int dimen182 = 2131493156;
			
			public const int dimen183 = 2131493157;
			
			public const int dimen184 = 2131493158;
			
			public const int dimen185 = 2131493159;
			
			public const int dimen186 = 2131493160;
			
			public const int dimen187 = 2131493161;
			
			public const int dimen188 = 2131493162;
			
			public const int dimen189 = 2131493163;
			
			public const int dimen19 = 2131492993;
			
			public const int dimen190 = 2131493164;
			
			public const int dimen191 = 2131493165;
			
			public const int dimen192 = 2131493166;
			
			public const int dimen193 = 2131493167;
			
			public const int dimen194 = 2131493168;
			
			public const int dimen195 = 2131493169;
			
			public const int dimen196 = 2131493170;
			
			public const int dimen197 = 2131493171;
			
			public const int dimen198 = 2131493172;
			
			public const int dimen199 = 2131493173;
			
			/// <summary>
			/// dimen2 (2131492976) is declared only after all 110 names that start with dimen1 in
			/// text, although its value is one above dimen1's.
			/// </summary>
			public const int dimen2 = 2131492976;
			
			/// <summary>
			/// 2131492974 + 20 = 2131492994, the first two-digit name after dimen2 in text order.
			/// </summary>
			public const int dimen20 = 2131492994;
			
			public const int dimen200 = 2131493174;
			
			public const int dimen201 = 2131493175;
			
			public const int dimen202 = 2131493176;
			
			public const int dimen203 = 2131493177;
			
			public const int dimen204 = 2131493178;
			
			public const int dimen205 = 2131493179;
			
			public const int dimen206 = 2131493180;
			
			public const int dimen207 = 2131493181;
			
			public const int dimen208 = 2131493182;
			
			public const int dimen209 = 2131493183;
			
			public const int dimen21 = 2131492995;
			
			public const int dimen210 = 2131493184;
			
			public const int dimen211 = 2131493185;
			
			public const int dimen212 = 2131493186;
			
			public const int dimen213 = 2131493187;
			
			public const int dimen214 = 2131493188;
			
			public const int dimen215 = 2131493189;
			
			public const int dimen216 = 2131493190;
			
			public const int dimen217 = 2131493191;
			
			public const int dimen218 = 2131493192;
			
			public const int dimen219 = 2131493193;
			
			public const int dimen22 = 2131492996;
			
			public const int dimen220 = 2131493194;
			
			public const int dimen221 = 2131493195;
			
			public const int dimen222 = 2131493196;
			
			public const int dimen223 = 2131493197;
			
			public const int dimen224 = 2131493198;
			
			public const int dimen225 = 2131493199;
			
			public const int dimen226 = 2131493200;
			
			public const int dimen227 = 2131493201;
			
			public const int dimen228 = 2131493202;
			
			public const int dimen229 = 2131493203;
			
			public const int dimen23 = 2131492997;
			
			public const int dimen230 = 2131493204;
			
			public const int dimen231 = 2131493205;
			
			public const int dimen232 = 2131493206;
			
			public const int dimen233 = 2131493207;
			
			public const int dimen234 = 2131493208;
			
			public const int dimen235 = 2131493209;
			
			public const int dimen236 = 2131493210;
			
			public const int dimen237 = 2131493211;
			
			public const int dimen238 = 2131493212;
			
			public const int dimen239 = 2131493213;
			
			public const int dimen24 = 2131492998;
			
			public const int dimen240 = 2131493214;
			
			public const int dimen241 = 2131493215;
			
			public const int dimen242 = 2131493216;
			
			public const int dimen243 = 2131493217;
			
			public const int dimen244 = 2131493218;
			
			public const int dimen245 = 2131493219;
			
			public const int dimen246 = 2131493220;
			
			public const int dimen247 = 2131493221;
			
			public const int dimen248 = 2131493222;
			
			public const int dimen249 = 2131493223;
			
			public const int dimen25 = 2131492999;
			
			public const int dimen250 = 2131493224;
			
			public const int dimen251 = 2131493225;
			
			public const int dimen252 = 2131493226;
			
			public const int dimen253 = 2131493227;
			
			public const int dimen254 = 2131493228;
			
			public const int dimen255 = 2131493229;
			
			public const int dimen256 = 2131493230;
			
			public const int dimen257 = 2131493231;
			
			public const int dimen258 = 2131493232;
			
			public const int dimen259 = 2131493233;
			
			public const int dimen26 = 2131493000;
			
			public const int dimen260 = 2131493234;
			
			public const int dimen261 = 2131493235;
			
			public const int dimen262 = 2131493236;
			
			public const int dimen263 = 2131493237;
			
			public const int dimen264 = 2131493238;
			
			public const int dimen265 = 2131493239;
			
			public const int dimen266 = 2131493240;
			
			public const int dimen267 = 2131493241;
			
			public const int dimen268 = 2131493242;
			
			public const int dimen269 = 2131493243;
			
			public const int dimen27 = 2131493001;
			
			public const int dimen270 = 2131493244;
			
			public const int dimen271 = 2131493245;
			
			public const int dimen272 = 2131493246;
			
			public const int dimen273 = 2131493247;
			
			public const int dimen274 = 2131493248;
			
			public const int dimen275 = 2131493249;
			
			public const int dimen276 = 2131493250;
			
			public const int dimen277 = 2131493251;
			
			public const int dimen278 = 2131493252;
			
			public const int dimen279 = 2131493253;
			
			public const int dimen28 = 2131493002;
			
			public const int dimen280 = 2131493254;
			
			public const int dimen281 = 2131493255;
			
			public const int dimen282 = 2131493256;
			
			public const int dimen283 = 2131493257;
			
			public const int dimen284 = 2131493258;
			
			public const int dimen285 = 2131493259;
			
			public const int dimen286 = 2131493260;
			
			public const int dimen287 = 2131493261;
			
			public const int dimen288 = 2131493262;
			
			public const int dimen289 = 2131493263;
			
			public const int dimen29 = 2131493003;
			
			public const int dimen290 = 2131493264;
			
			public const int dimen291 = 2131493265;
			
			public const int dimen292 = 2131493266;
			
			public const int dimen293 = 2131493267;
			
			public const int dimen294 = 2131493268;
			
			public const int dimen295 = 2131493269;
			
			public const int dimen296 = 2131493270;
			
			public const int dimen297 = 2131493271;
			
			public const int dimen298 = 2131493272;
			
			public const int dimen299 = 2131493273;
			
			/// <summary>
			/// 2131492974 + 3 = 2131492977; it follows dimen299 in declaration but is 296 below it
			/// in value.
			/// </summary>
			public const int dimen3 = 2131492977;
			
			public const int dimen30 = 2131493004;
			
			public const int dimen300 = 2131493274;
			
			public const int dimen301 = 2131493275;
			
			public const int dimen302 = 2131493276;
			
			public const int dimen303 = 2131493277;
			
			public const int dimen304 = 2131493278;
			
			public const int dimen305 = 2131493279;
			
			public const int dimen306 = 2131493280;
			
			public const int dimen307 = 2131493281;
			
			public const int dimen308 = 2131493282;
			
			public const int dimen309 = 2131493283;
			
			public const int dimen31 = 2131493005;
			
			public const int dimen310 = 2131493284;
			
			public const int dimen311 = 2131493285;
			
			public const int dimen312 = 2131493286;
			
			public const int dimen313 = 2131493287;
			
			public const int dimen314 = 2131493288;
			
			public const int dimen315 = 2131493289;
			
			public const int dimen316 = 2131493290;
			
			public const int dimen317 = 2131493291;
			
			public const int dimen318 = 2131493292;
			
			public const int dimen319 = 2131493293;
			
			public const int dimen32 = 2131493006;
			
			public const int dimen320 = 2131493294;
			
			public const int dimen321 = 2131493295;
			
			public const int dimen322 = 2131493296;
			
			public const int dimen323 = 2131493297;
			
			public const int dimen324 = 2131493298;
			
			public const int dimen325 = 2131493299;
			
			public const int dimen326 = 2131493300;
			
			public const int dimen327 = 2131493301;
			
			public const int dimen328 = 2131493302;
			
			public const int dimen329 = 2131493303;
			
			public const int dimen33 = 2131493007;
			
			public const int dimen330 = 2131493304;
			
			public const int dimen331 = 2131493305;
			
			public const int dimen332 = 2131493306;
			
			public const int dimen333 = 2131493307;
			
			public const int dimen334 = 2131493308;
			
			public const int dimen335 = 2131493309;
			
			public const int dimen336 = 2131493310;
			
			public const int dimen337 = 2131493311;
			
			public const int dimen338 = 2131493312;
			
			public const int dimen339 = 2131493313;
			
			public const int dimen34 = 2131493008;
			
			public const int dimen340 = 2131493314;
			
			public const int dimen341 = 2131493315;
			
			public const int dimen342 = 2131493316;
			
			public const int dimen343 = 2131493317;
			
			public const int dimen344 = 2131493318;
			
			public const int dimen345 = 2131493319;
			
			public const int dimen346 = 2131493320;
			
			public const int dimen347 = 2131493321;
			
			public const int dimen348 = 2131493322;
			
			public const int dimen349 = 2131493323;
			
			public const int dimen35 = 2131493009;
			
			public const int dimen350 = 2131493324;
			
			public const int dimen351 = 2131493325;
			
			public const int dimen352 = 2131493326;
			
			public const int dimen353 = 2131493327;
			
			public const int dimen354 = 2131493328;
			
			public const int dimen355 = 2131493329;
			
			public const int dimen356 = 2131493330;
			
			public const int dimen357 = 2131493331;
			
			public const int dimen358 = 2131493332;
			
			public const int dimen359 = 2131493333;
			
			public const int dimen36 = 2131493010;
			
			public const int dimen360 = 2131493334;
			
			public const int dimen361 = 2131493335;
			
			public const int dimen362 = 2131493336;
			
			public const int dimen363 = 2131493337;
			
			public const int dimen364 = 2131493338;
			
			public const int dimen365 = 2131493339;
			
			public const int dimen366 = 2131493340;
			
			public const int dimen367 = 2131493341;
			
			public const int dimen368 = 2131493342;
			
			public const int dimen369 = 2131493343;
			
			public const int dimen37 = 2131493011;
			
			public const int dimen370 = 2131493344;
			
			public const int dimen371 = 2131493345;
			
			public const int dimen372 = 2131493346;
			
			public const int dimen373 = 2131493347;
			
			public const int dimen374 = 2131493348;
			
			public const int dimen375 = 2131493349;
			
			public const int dimen376 = 2131493350;
			
			public const int dimen377 = 2131493351;
			
			public const int dimen378 = 2131493352;
			
			public const int dimen379 = 2131493353;
			
			public const int dimen38 = 2131493012;
			
			public const int dimen380 = 2131493354;
			
			public const int dimen381 = 2131493355;
			
			public const int dimen382 = 2131493356;
			
			public const int dimen383 = 2131493357;
			
			public const int dimen384 = 2131493358;
			
			public const int dimen385 = 2131493359;
			
			public const int dimen386 = 2131493360;
			
			public const int dimen387 = 2131493361;
			
			public const int dimen388 = 2131493362;
			
			public const int dimen389 = 2131493363;
			
			public const int dimen39 = 2131493013;
			
			public const int dimen390 = 2131493364;
			
			public const int dimen391 = 2131493365;
			
			public const int dimen392 = 2131493366;
			
			public const int dimen393 = 2131493367;
			
			public const int dimen394 = 2131493368;
			
			public const int dimen395 = 2131493369;
			
			public const int dimen396 = 2131493370;
			
			public const int dimen397 = 2131493371;
			
			public const int dimen398 = 2131493372;
			
			public const int dimen399 = 2131493373;
			
			/// <summary>
			/// 2131492974 + 4 = 2131492978, declared after dimen399 (2131493373).
			/// </summary>
			public const int dimen4 = 2131492978;
			
			public const int dimen40 = 2131493014;
			
			public const int dimen400 = 2131493374;
			
			public const int dimen401 = 2131493375;
			
			public const int dimen402 = 2131493376;
			
			public const int dimen403 = 2131493377;
			
			public const int dimen404 = 2131493378;
			
			public const int dimen405 = 2131493379;
			
			public const int dimen406 = 2131493380;
			
			public const int dimen407 = 2131493381;
			
			public const int dimen408 = 2131493382;
			
			public const int dimen409 = 2131493383;
			
			public const int dimen41 = 2131493015;
			
			public const int dimen410 = 2131493384;
			
			public const int dimen411 = 2131493385;
			
			public const int dimen412 = 2131493386;
			
			public const int dimen413 = 2131493387;
			
			public const int dimen414 = 2131493388;
			
			public const int dimen415 = 2131493389;
			
			public const int dimen416 = 2131493390;
			
			public const int dimen417 = 2131493391;
			
			public const int dimen418 = 2131493392;
			
			public const int dimen419 = 2131493393;
			
			public const int dimen42 = 2131493016;
			
			public const int dimen420 = 2131493394;
			
			public const int dimen421 = 2131493395;
			
			public const int dimen422 = 2131493396;
			
			public const int dimen423 = 2131493397;
			
			public const int dimen424 = 2131493398;
			
			public const int dimen425 = 2131493399;
			
			public const int dimen426 = 2131493400;
			
			public const int dimen427 = 2131493401;
			
			public const int dimen428 = 2131493402;
			
			public const int dimen429 = 2131493403;
			
			public const int dimen43 = 2131493017;
			
			public const int dimen430 = 2131493404;
			
			public const int dimen431 = 2131493405;
			
			public const int dimen432 = 2131493406;
			
			public const int dimen433 = 2131493407;
			
			public const int dimen434 = 2131493408;
			
			public const int dimen435 = 2131493409;
			
			public const int dimen436 = 2131493410;
			
			public const int dimen437 = 2131493411;
			
			public const int dimen438 = 2131493412;
			
			public const int dimen439 = 2131493413;
			
			public const int dimen44 = 2131493018;
			
			public const int dimen440 = 2131493414;
			
			public const int dimen441 = 2131493415;
			
			public const int dimen442 = 2131493416;
			
			public const int dimen443 = 2131493417;
			
			public const int dimen444 = 2131493418;
			
			public const int dimen445 = 2131493419;
			
			public const int dimen446 = 2131493420;
			
			public const int dimen447 = 2131493421;
			
			public const int dimen448 = 2131493422;
			
			public const int dimen449 = 2131493423;
			
			public const int dimen45 = 2131493019;
			
			public const int dimen450 = 2131493424;
			
			public const int dimen451 = 2131493425;
			
			public const int dimen452 = 2131493426;
			
			public const int dimen453 = 2131493427;
			
			public const int dimen454 = 2131493428;
			
			public const int dimen455 = 2131493429;
			
			public const int dimen456 = 2131493430;
			
			public const int dimen457 = 2131493431;
			
			public const int dimen458 = 2131493432;
			
			public const int dimen459 = 2131493433;
			
			public const int dimen46 = 2131493020;
			
			public const int dimen460 = 2131493434;
			
			public const int dimen461 = 2131493435;
			
			public const int dimen462 = 2131493436;
			
			public const int dimen463 = 2131493437;
			
			public const int dimen464 = 2131493438;
			
			public const int dimen465 = 2131493439;
			
			public const int dimen466 = 2131493440;
			
			public const int dimen467 = 2131493441;
			
			public const int dimen468 = 2131493442;
			
			public const int dimen469 = 2131493443;
			
			public const int dimen47 = 2131493021;
			
			public const int dimen470 = 2131493444;
			
			public const int dimen471 = 2131493445;
			
			public const int dimen472 = 2131493446;
			
			public const int dimen473 = 2131493447;
			
			public const int dimen474 = 2131493448;
			
			public const int dimen475 = 2131493449;
			
			public const int dimen476 = 2131493450;
			
			public const int dimen477 = 2131493451;
			
			public const int dimen478 = 2131493452;
			
			public const int dimen479 = 2131493453;
			
			public const int dimen48 = 2131493022;
			
			public const int dimen480 = 2131493454;
			
			public const int dimen481 = 2131493455;
			
			public const int dimen482 = 2131493456;
			
			public const int dimen483 = 2131493457;
			
			public const int dimen484 = 2131493458;
			
			public const int dimen485 = 2131493459;
			
			public const int dimen486 = 2131493460;
			
			public const int dimen487 = 2131493461;
			
			public const int dimen488 = 2131493462;
			
			public const int dimen489 = 2131493463;
			
			public const int dimen49 = 2131493023;
			
			public const int dimen490 = 2131493464;
			
			public const int dimen491 = 2131493465;
			
			public const int dimen492 = 2131493466;
			
			public const int dimen493 = 2131493467;
			
			public const int dimen494 = 2131493468;
			
			public const int dimen495 = 2131493469;
			
			public const int dimen496 = 2131493470;
			
			public const int dimen497 = 2131493471;
			
			public const int dimen498 = 2131493472;
			
			public const int dimen499 = 2131493473;
			
			/// <summary>
			/// 2131492974 + 5 = 2131492979, declared after dimen499 (2131493473).
			/// </summary>
			public const int dimen5 = 2131492979;
			
			public const int dimen50 = 2131493024;
			
			public const int dimen500 = 2131493474;
			
			public const int dimen501 = 2131493475;
			
			public const int dimen502 = 2131493476;
			
			public const int dimen503 = 2131493477;
			
			public const int dimen504 = 2131493478;
			
			public const int dimen505 = 2131493479;
			
			public const int dimen506 = 2131493480;
			
			public const int dimen507 = 2131493481;
			
			public const int dimen508 = 2131493482;
			
			public const int dimen509 = 2131493483;
			
			public const int dimen51 = 2131493025;
			
			public const int dimen510 = 2131493484;
			
			public const int dimen511 = 2131493485;
			
			public const int dimen512 = 2131493486;
			
			public const int dimen513 = 2131493487;
			
			public const int dimen514 = 2131493488;
			
			public const int dimen515 = 2131493489;
			
			public const int dimen516 = 2131493490;
			
			public const int dimen517 = 2131493491;
			
			public const int dimen518 = 2131493492;
			
			public const int dimen519 = 2131493493;
			
			public const int dimen52 = 2131493026;
			
			public const int dimen520 = 2131493494;
			
			public const int dimen521 = 2131493495;
			
			public const int dimen522 = 2131493496;
			
			public const int dimen523 = 2131493497;
			
			public const int dimen524 = 2131493498;
			
			public const int dimen525 = 2131493499;
			
			public const int dimen526 = 2131493500;
			
			public const int dimen527 = 2131493501;
			
			public const int dimen528 = 2131493502;
			
			public const int dimen529 = 2131493503;
			
			public const int dimen53 = 2131493027;
			
			public const int dimen530 = 2131493504;
			
			public const int dimen531 = 2131493505;
			
			public const int dimen532 = 2131493506;
			
			public const int dimen533 = 2131493507;
			
			public const int dimen534 = 2131493508;
			
			public const int dimen535 = 2131493509;
			
			public const int dimen536 = 2131493510;
			
			public const int dimen537 = 2131493511;
			
			public const int dimen538 = 2131493512;
			
			public const int dimen539 = 2131493513;
			
			public const int dimen54 = 2131493028;
			
			public const int dimen540 = 2131493514;
			
			public const int dimen541 = 2131493515;
			
			public const int dimen542 = 2131493516;
			
			public const int dimen543 = 2131493517;
			
			public const int dimen544 = 2131493518;
			
			public const int dimen545 = 2131493519;
			
			public const int dimen546 = 2131493520;
			
			public const int dimen547 = 2131493521;
			
			public const int dimen548 = 2131493522;
			
			public const int dimen549 = 2131493523;
			
			public const int dimen55 = 2131493029;
			
			public const int dimen550 = 2131493524;
			
			public const int dimen551 = 2131493525;
			
			public const int dimen552 = 2131493526;
			
			public const int dimen553 = 2131493527;
			
			public const int dimen554 = 2131493528;
			
			public const int dimen555 = 2131493529;
			
			public const int dimen556 = 2131493530;
			
			public const int dimen557 = 2131493531;
			
			public const int dimen558 = 2131493532;
			
			public const int dimen559 = 2131493533;
			
			public const int dimen56 = 2131493030;
			
			public const int dimen560 = 2131493534;
			
			public const int dimen561 = 2131493535;
			
			public const int dimen562 = 2131493536;
			
			public const int dimen563 = 2131493537;
			
			public const int dimen564 = 2131493538;
			
			public const int dimen565 = 2131493539;
			
			public const int dimen566 = 2131493540;
			
			public const int dimen567 = 2131493541;
			
			public const int dimen568 = 2131493542;
			
			public const int dimen569 = 2131493543;
			
			public const int dimen57 = 2131493031;
			
			public const int dimen570 = 2131493544;
			
			public const int dimen571 = 2131493545;
			
			public const int dimen572 = 2131493546;
			
			public const int dimen573 = 2131493547;
			
			public const int dimen574 = 2131493548;
			
			public const int dimen575 = 2131493549;
			
			public const int dimen576 = 2131493550;
			
			public const int dimen577 = 2131493551;
			
			public const int dimen578 = 2131493552;
			
			public const int dimen579 = 2131493553;
			
			public const int dimen58 = 2131493032;
			
			public const int dimen580 = 2131493554;
			
			public const int dimen581 = 2131493555;
			
			public const int dimen582 = 2131493556;
			
			public const int dimen583 = 2131493557;
			
			public const int dimen584 = 2131493558;
			
			public const int dimen585 = 2131493559;
			
			public const int dimen586 = 2131493560;
			
			public const int dimen587 = 2131493561;
			
			public const int dimen588 = 2131493562;
			
			public const int dimen589 = 2131493563;
			
			public const int dimen59 = 2131493033;
			
			public const int dimen590 = 2131493564;
			
			public const int dimen591 = 2131493565;
			
			public const int dimen592 = 2131493566;
			
			public const int dimen593 = 2131493567;
			
			public const int dimen594 = 2131493568;
			
			public const int dimen595 = 2131493569;
			
			public const int dimen596 = 2131493570;
			
			public const int dimen597 = 2131493571;
			
			public const int dimen598 = 2131493572;
			
			public const int dimen599 = 2131493573;
			
			/// <summary>
			/// 2131492974 + 6 = 2131492980, declared after dimen599 (2131493573).
			/// </summary>
			public const int dimen6 = 2131492980;
			
			public const int dimen60 = 2131493034;
			
			public const int dimen600 = 2131493574;
			
			public const int dimen601 = 2131493575;
			
			public const int dimen602 = 2131493576;
			
			public const int dimen603 = 2131493577;
			
			public const int dimen604 = 2131493578;
			
			public const int dimen605 = 2131493579;
			
			public const int dimen606 = 2131493580;
			
			public const int dimen607 = 2131493581;
			
			public const int dimen608 = 2131493582;
			
			public const int dimen609 = 2131493583;
			
			public const int dimen61 = 2131493035;
			
			public const int dimen610 = 2131493584;
			
			public const int dimen611 = 2131493585;
			
			public const int dimen612 = 2131493586;
			
			public const int dimen613 = 2131493587;
			
			public const int dimen614 = 2131493588;
			
			public const int dimen615 = 2131493589;
			
			public const int dimen616 = 2131493590;
			
			public const int dimen617 = 2131493591;
			
			public const int dimen618 = 2131493592;
			
			public const int dimen619 = 2131493593;
			
			public const int dimen62 = 2131493036;
			
			public const int dimen620 = 2131493594;
			
			public const int dimen621 = 2131493595;
			
			public const int dimen622 = 2131493596;
			
			public const int dimen623 = 2131493597;
			
			public const int dimen624 = 2131493598;
			
			public const int dimen625 = 2131493599;
			
			public const int dimen626 = 2131493600;
			
			public const int dimen627 = 2131493601;
			
			public const int dimen628 = 2131493602;
			
			public const int dimen629 = 2131493603;
			
			public const int dimen63 = 2131493037;
			
			public const int dimen630 = 2131493604;
			
			public const int dimen631 = 2131493605;
			
			public const int dimen632 = 2131493606;
			
			public const int dimen633 = 2131493607;
			
			public const int dimen634 = 2131493608;
			
			public const int dimen635 = 2131493609;
			
			public const int dimen636 = 2131493610;
			
			public const int dimen637 = 2131493611;
			
			public const int dimen638 = 2131493612;
			
			public const int dimen639 = 2131493613;
			
			public const int dimen64 = 2131493038;
			
			public const int dimen640 = 2131493614;
			
			public const int dimen641 = 2131493615;
			
			public const int dimen642 = 2131493616;
			
			public const int dimen643 = 2131493617;
			
			public const int dimen644 = 2131493618;
			
			public const int dimen645 = 2131493619;
			
			public const int dimen646 = 2131493620;
			
			public const int dimen647 = 2131493621;
			
			public const int dimen648 = 2131493622;
			
			public const int dimen649 = 2131493623;
			
			public const int dimen65 = 2131493039;
			
			public const int dimen650 = 2131493624;
			
			public const int dimen651 = 2131493625;
			
			public const int dimen652 = 2131493626;
			
			public const int dimen653 = 2131493627;
			
			public const int dimen654 = 2131493628;
			
			public const int dimen655 = 2131493629;
			
			public const int dimen656 = 2131493630;
			
			public const int dimen657 = 2131493631;
			
			public const int dimen658 = 2131493632;
			
			public const int dimen659 = 2131493633;
			
			public const int dimen66 = 2131493040;
			
			public const int dimen660 = 2131493634;
			
			public const int dimen661 = 2131493635;
			
			public const int dimen662 = 2131493636;
			
			public const int dimen663 = 2131493637;
			
			public const int dimen664 = 2131493638;
			
			public const int dimen665 = 2131493639;
			
			public const int dimen666 = 2131493640;
			
			public const int dimen667 = 2131493641;
			
			public const int dimen668 = 2131493642;
			
			public const int dimen669 = 2131493643;
			
			public const int dimen67 = 2131493041;
			
			public const int dimen670 = 2131493644;
			
			public const int dimen671 = 2131493645;
			
			public const int dimen672 = 2131493646;
			
			public const int dimen673 = 2131493647;
			
			public const int dimen674 = 2131493648;
			
			public const int dimen675 = 2131493649;
			
			public const int dimen676 = 2131493650;
			
			public const int dimen677 = 2131493651;
			
			public const int dimen678 = 2131493652;
			
			public const int dimen679 = 2131493653;
			
			public const int dimen68 = 2131493042;
			
			public const int dimen680 = 2131493654;
			
			public const int dimen681 = 2131493655;
			
			public const int dimen682 = 2131493656;
			
			public const int dimen683 = 2131493657;
			
			public const int dimen684 = 2131493658;
			
			public const int dimen685 = 2131493659;
			
			public const int dimen686 = 2131493660;
			
			public const int dimen687 = 2131493661;
			
			public const int dimen688 = 2131493662;
			
			public const int dimen689 = 2131493663;
			
			public const int dimen69 = 2131493043;
			
			public const int dimen690 = 2131493664;
			
			public const int dimen691 = 2131493665;
			
			public const int dimen692 = 2131493666;
			
			public const int dimen693 = 2131493667;
			
			public const int dimen694 = 2131493668;
			
			public const int dimen695 = 2131493669;
			
			public const int dimen696 = 2131493670;
			
			public const int dimen697 = 2131493671;
			
			public const int dimen698 = 2131493672;
			
			public const int dimen699 = 2131493673;
			
			/// <summary>
			/// 2131492974 + 7 = 2131492981, declared after dimen699 (2131493673).
			/// </summary>
			public const int dimen7 = 2131492981;
			
			public const int dimen70 = 2131493044;
			
			public const int dimen700 = 2131493674;
			
			public const int dimen701 = 2131493675;
			
			public const int dimen702 = 2131493676;
			
			public const int dimen703 = 2131493677;
			
			public const int dimen704 = 2131493678;
			
			public const int dimen705 = 2131493679;
			
			public const int dimen706 = 2131493680;
			
			public const int dimen707 = 2131493681;
			
			public const int dimen708 = 2131493682;
			
			public const int dimen709 = 2131493683;
			
			public const int dimen71 = 2131493045;
			
			public const int dimen710 = 2131493684;
			
			public const int dimen711 = 2131493685;
			
			public const int dimen712 = 2131493686;
			
			public const int dimen713 = 2131493687;
			
			public const int dimen714 = 2131493688;
			
			public const int dimen715 = 2131493689;
			
			public const int dimen716 = 2131493690;
			
			public const int dimen717 = 2131493691;
			
			public const int dimen718 = 2131493692;
			
			public const int dimen719 = 2131493693;
			
			public const int dimen72 = 2131493046;
			
			public const int dimen720 = 2131493694;
			
			public const int dimen721 = 2131493695;
			
			public const int dimen722 = 2131493696;
			
			public const int dimen723 = 2131493697;
			
			public const int dimen724 = 2131493698;
			
			public const int dimen725 = 2131493699;
			
			public const int dimen726 = 2131493700;
			
			public const int dimen727 = 2131493701;
			
			public const int dimen728 = 2131493702;
			
			public const int dimen729 = 2131493703;
			
			public const int dimen73 = 2131493047;
			
			public const int dimen730 = 2131493704;
			
			public const int dimen731 = 2131493705;
			
			public const int dimen732 = 2131493706;
			
			public const int dimen733 = 2131493707;
			
			public const int dimen734 = 2131493708;
			
			public const int dimen735 = 2131493709;
			
			public const int dimen736 = 2131493710;
			
			public const int dimen737 = 2131493711;
			
			public const int dimen738 = 2131493712;
			
			public const int dimen739 = 2131493713;
			
			public const int dimen74 = 2131493048;
			
			public const int dimen740 = 2131493714;
			
			public const int dimen741 = 2131493715;
			
			public const int dimen742 = 2131493716;
			
			public const int dimen743 = 2131493717;
			
			public const int dimen744 = 2131493718;
			
			public const int dimen745 = 2131493719;
			
			public const int dimen746 = 2131493720;
			
			public const int dimen747 = 2131493721;
			
			public const int dimen748 = 2131493722;
			
			public const int dimen749 = 2131493723;
			
			public const int dimen75 = 2131493049;
			
			public const int dimen750 = 2131493724;
			
			public const int dimen751 = 2131493725;
			
			public const int dimen752 = 2131493726;
			
			public const int dimen753 = 2131493727;
			
			public const int dimen754 = 2131493728;
			
			public const int dimen755 = 2131493729;
			
			public const int dimen756 = 2131493730;
			
			public const int dimen757 = 2131493731;
			
			public const int dimen758 = 2131493732;
			
			public const int dimen759 = 2131493733;
			
			public const int dimen76 = 2131493050;
			
			public const int dimen760 = 2131493734;
			
			public const int dimen761 = 2131493735;
			
			public const int dimen762 = 2131493736;
			
			public const int dimen763 = 2131493737;
			
			public const int dimen764 = 2131493738;
			
			public const int dimen765 = 2131493739;
			
			public const int dimen766 = 2131493740;
			
			public const int dimen767 = 2131493741;
			
			public const int dimen768 = 2131493742;
			
			public const int dimen769 = 2131493743;
			
			public const int dimen77 = 2131493051;
			
			public const int dimen770 = 2131493744;
			
			public const int dimen771 = 2131493745;
			
			public const int dimen772 = 2131493746;
			
			public const int dimen773 = 2131493747;
			
			public const int dimen774 = 2131493748;
			
			public const int dimen775 = 2131493749;
			
			public const int dimen776 = 2131493750;
			
			public const int dimen777 = 2131493751;
			
			public const int dimen778 = 2131493752;
			
			public const int dimen779 = 2131493753;
			
			public const int dimen78 = 2131493052;
			
			public const int dimen780 = 2131493754;
			
			public const int dimen781 = 2131493755;
			
			public const int dimen782 = 2131493756;
			
			public const int dimen783 = 2131493757;
			
			public const int dimen784 = 2131493758;
			
			public const int dimen785 = 2131493759;
			
			public const int dimen786 = 2131493760;
			
			public const int dimen787 = 2131493761;
			
			public const int dimen788 = 2131493762;
			
			public const int dimen789 = 2131493763;
			
			public const int dimen79 = 2131493053;
			
			public const int dimen790 = 2131493764;
			
			public const int dimen791 = 2131493765;
			
			public const int dimen792 = 2131493766;
			
			public const int dimen793 = 2131493767;
			
			public const int dimen794 = 2131493768;
			
			public const int dimen795 = 2131493769;
			
			public const int dimen796 = 2131493770;
			
			public const int dimen797 = 2131493771;
			
			public const int dimen798 = 2131493772;
			
			public const int dimen799 = 2131493773;
			
			/// <summary>
			/// 2131492974 + 8 = 2131492982. Only dimen80 and dimen800 follow it before dimen81,
			/// because the dimenN series stops at 800.
			/// </summary>
			public const int dimen8 = 2131492982;
			
			public const int dimen80 = 2131493054;
			
			/// <summary>
			/// At 2131493774 (2131492974 + 800) this is the top of the dimenN series. The next
			/// number, 2131493775, starts the dimen_N series, so the two series touch with no gap.
			/// </summary>
			public const int dimen800 = 2131493774;
			
			/// <summary>
			/// dimen81 to dimen89 have no three-digit forms after them (dimen810 would pass 800),
			/// so from here each two-digit name directly follows the previous one.
			/// </summary>
			public const int dimen81 = 2131493055;
			
			public const int dimen82 = 2131493056;
			
			public const int dimen83 = 2131493057;
			
			public const int dimen84 = 2131493058;
			
			public const int dimen85 = 2131493059;
			
			public const int dimen86 = 2131493060;
			
			public const int dimen87 = 2131493061;
			
			public const int dimen88 = 2131493062;
			
			public const int dimen89 = 2131493063;
			
			/// <summary>
			/// 2131492974 + 9 = 2131492983, followed only by dimen90 to dimen99.
			/// </summary>
			public const int dimen9 = 2131492983;
			
			public const int dimen90 = 2131493064;
			
			public const int dimen91 = 2131493065;
			
			public const int dimen92 = 2131493066;
			
			public const int dimen93 = 2131493067;
			
			public const int dimen94 = 2131493068;
			
			public const int dimen95 = 2131493069;
			
			public const int dimen96 = 2131493070;
			
			public const int dimen97 = 2131493071;
			
			public const int dimen98 = 2131493072;
			
			/// <summary>
			/// Though declared last in the dimenN series, this is only 2131492974 + 99 =
			/// 2131493073. The highest dimenN value belongs to dimen800, declared at 2131493774.
			/// </summary>
			public const int dimen99 = 2131493073;
			
			/// <summary>
			/// Every dimen_N constant equals 2131493774 + N for N from 1 to 800, so dimen_1 =
			/// 2131493775. For any N, dimen_N is exactly 800 above dimenN: dimen_1 − dimen1 =
			/// 2131493775 − 2131492975 = 800.
			/// </summary>
			public const int dimen_1 = 2131493775;
			
			/// <summary>
			/// 2131493774 + 10 = 2131493784, which is dimen10 (2131492984) plus 800. The same
			/// text-sort order as the dimenN series applies to the dimen_N names.
			/// </summary>
			public const int dimen_10 = 2131493784;
			
			/// <summary>
			/// 2131493774 + 100 = 2131493874, and dimen100 + 800 = 2131493074 + 800 gives the same
			/// number.
			/// </summary>
			public const int dimen_100 = 2131493874;
			
			public const int dimen_101 = 2131493875;
			
			public const int dimen_102 = 2131493876;
			
			public const int dimen_103 = 2131493877;
			
			public const int dimen_104 = 2131493878;
			
			public const int dimen_105 = 2131493879;
			
			public const int dimen_106 = 2131493880;
			
			public const int dimen_107 = 2131493881;
			
			public const int dimen_108 = 2131493882;
			
			public const int dimen_109 = 2131493883;
			
			public const int dimen_11 = 2131493785;
			
			public const int dimen_110 = 2131493884;
			
			public const int dimen_111 = 2131493885;
			
			public const int dimen_112 = 2131493886;
			
			public const int dimen_113 = 2131493887;
			
			public const int dimen_114 = 2131493888;
			
			public const int dimen_115 = 2131493889;
			
			public const int dimen_116 = 2131493890;
			
			public const int dimen_117 = 2131493891;
			
			public const int dimen_118 = 2131493892;
			
			public const int dimen_119 = 2131493893;
			
			public const int dimen_12 = 2131493786;
			
			public const int dimen_120 = 2131493894;
			
			public const int dimen_121 = 2131493895;
			
			public const int dimen_122 = 2131493896;
			
			public const int dimen_123 = 2131493897;
			
			public const int dimen_124 = 2131493898;
			
			public const int dimen_125 = 2131493899;
			
			public const int dimen_126 = 2131493900;
			
			public const int dimen_127 = 2131493901;
			
			public const int dimen_128 = 2131493902;
			
			public const int dimen_129 = 2131493903;
			
			public const int dimen_13 = 2131493787;
			
			public const int dimen_130 = 2131493904;
			
			public const int dimen_131 = 2131493905;
			
			public const int dimen_132 = 2131493906;
			
			public const int dimen_133 = 2131493907;
			
			public const int dimen_134 = 2131493908;
			
			public const int dimen_135 = 2131493909;
			
			public const int dimen_136 = 2131493910;
			
			public const int dimen_137 = 2131493911;
			
			public const int dimen_138 = 2131493912;
			
			public const int dimen_139 = 2131493913;
			
			public const int dimen_14 = 2131493788;
			
			public const int dimen_140 = 2131493914;
			
			public const int dimen_141 = 2131493915;
			
			public const int dimen_142 = 2131493916;
			
			public const int dimen_143 = 2131493917;
			
			public const int dimen_144 = 2131493918;
			
			public const int dimen_145 = 2131493919;
			
			public const int dimen_146 = 2131493920;
			
			public const int dimen_147 = 2131493921;
			
			public const int dimen_148 = 2131493922;
			
			public const int dimen_149 = 2131493923;
			
			public const int dimen_15 = 2131493789;
			
			public const int dimen_150 = 2131493924;
			
			public const int dimen_151 = 2131493925;
			
			public const int dimen_152 = 2131493926;
			
			public const int dimen_153 = 2131493927;
			
			public const int dimen_154 = 2131493928;
			
			public const int dimen_155 = 2131493929;
			
			public const int dimen_156 = 2131493930;
			
			public const int dimen_157 = 2131493931;
			
			public const int dimen_158 = 2131493932;
			
			public const int dimen_159 = 2131493933;
			
			public const int dimen_16 = 2131493790;
			
			public const int dimen_160 = 2131493934;
			
			public const int dimen_161 = 2131493935;
			
			public const int dimen_162 = 2131493936;
			
			public const int dimen_163 = 2131493937;
			
			public const int dimen_164 = 2131493938;
			
			public const int dimen_165 = 2131493939;
			
			public const int dimen_166 = 2131493940;
			
			public const int dimen_167 = 2131493941;
			
			public const int dimen_168 = 2131493942;
			
			public const int dimen_169 = 2131493943;
			
			public const int dimen_17 = 2131493791;
			
			public const int dimen_170 = 2131493944;
			
			public const int dimen_171 = 2131493945;
			
			public const int dimen_172 = 2131493946;
			
			public const int dimen_173 = 2131493947;
			
			public const int dimen_174 = 2131493948;
			
			public const int dimen_175 = 2131493949;
			
			public const int dimen_176 = 2131493950;
			
			public const int dimen_177 = 2131493951;
			
			public const int dimen_178 = 2131493952;
			
			public const int dimen_179 = 2131493953;
			
			public const int dimen_18 = 2131493792;
			
			public const int dimen_180 = 2131493954;
			
			public const int dimen_181 = 2131493955;
			
			public const int dimen_182 = 2131493956;
			
			public const int dimen_183 = 2131493957;
			
			public const int dimen_184 = 2131493958;
			
			public const int dimen_185 = 2131493959;
			
			public const int dimen_186 = 2131493960;
			
			public const int dimen_187 = 2131493961;
			
			public const int dimen_188 = 2131493962;
			
			public const int dimen_189 = 2131493963;
			
			public const int dimen_19 = 2131493793;
			
			public const int dimen_190 = 2131493964;
			
			public const int dimen_191 = 2131493965;
			
			public const int dimen_192 = 2131493966;
			
			public const int dimen_193 = 2131493967;
			
			public const int dimen_194 = 2131493968;
			
			public const int dimen_195 = 2131493969;
			
			public const int dimen_196 = 2131493970;
			
			public const int dimen_197 = 2131493971;
			
			public const int dimen_198 = 2131493972;
			
			public const int dimen_199 = 2131493973;
			
			/// <summary>
			/// dimen_2 = 2131493776 follows dimen_199 (2131493973) in declaration, the same jump
			/// back seen at dimen2.
			/// </summary>
			public const int dimen_2 = 2131493776;
			
			public const int dimen_20 = 2131493794;
			
			public const int dimen_200 = 2131493974;
			
			public const int dimen_201 = 2131493975;
			
			public const int dimen_202 = 2131493976;
			
			public const int dimen_203 = 2131493977;
			
			public const int dimen_204 = 2131493978;
			
			public const int dimen_205 = 2131493979;
			
			public const int dimen_206 = 2131493980;
			
			public const int dimen_207 = 2131493981;
			
			public const int dimen_208 = 2131493982;
			
			public const int dimen_209 = 2131493983;
			
			public const int dimen_21 = 2131493795;
			
			public const int dimen_210 = 2131493984;
			
			public const int dimen_211 = 2131493985;
			
			public const int dimen_212 = 2131493986;
			
			public const int dimen_213 = 2131493987;
			
			public const int dimen_214 = 2131493988;
			
			public const int dimen_215 = 2131493989;
			
			public const int dimen_216 = 2131493990;
			
			public const int dimen_217 = 2131493991;
			
			public const int dimen_218 = 2131493992;
			
			public const int dimen_219 = 2131493993;
			
			public const int dimen_22 = 2131493796;
			
			public const int dimen_220 = 2131493994;
			
			public const int dimen_221 = 2131493995;
			
			public const int dimen_222 = 2131493996;
			
			public const int dimen_223 = 2131493997;
			
			public const int dimen_224 = 2131493998;
			
			public const int dimen_225 = 2131493999;
			
			public const int dimen_226 = 2131494000;
			
			public const int dimen_227 = 2131494001;
			
			public const int dimen_228 = 2131494002;
			
			public const int dimen_229 = 2131494003;
			
			public const int dimen_23 = 2131493797;
			
			public const int dimen_230 = 2131494004;
			
			public const int dimen_231 = 2131494005;
			
			public const int dimen_232 = 2131494006;
			
			public const int dimen_233 = 2131494007;
			
			public const int dimen_234 = 2131494008;
			
			public const int dimen_235 = 2131494009;
			
			public const int dimen_236 = 2131494010;
			
			public const int dimen_237 = 2131494011;
			
			public const int dimen_238 = 2131494012;
			
			public const int dimen_239 = 2131494013;
			
			public const int dimen_24 = 2131493798;
			
			public const int dimen_240 = 2131494014;
			
			public const int dimen_241 = 2131494015;
			
			public const int dimen_242 = 2131494016;
			
			public const int dimen_243 = 2131494017;
			
			public const int dimen_244 = 2131494018;
			
			public const int dimen_245 = 2131494019;
			
			public const int dimen_246 = 2131494020;
			
			public const int dimen_247 = 2131494021;
			
			public const int dimen_248 = 2131494022;
			
			public const int dimen_249 = 2131494023;
			
			public const int dimen_25 = 2131493799;
			
			public const int dimen_250 = 2131494024;
			
			public const int dimen_251 = 2131494025;
			
			public const int dimen_252 = 2131494026;
			
			public const int dimen_253 = 2131494027;
			
			public const int dimen_254 = 2131494028;
			
			public const int dimen_255 = 2131494029;
			
			public const int dimen_256 = 2131494030;
			
			public const int dimen_257 = 2131494031;
			
			public const int dimen_258 = 2131494032;
			
			public const int dimen_259 = 2131494033;
			
			public const int dimen_26 = 2131493800;
			
			public const int dimen_260 = 2131494034;
			
			public const int dimen_261 = 2131494035;
			
			public const int dimen_262 = 2131494036;
			
			public const int dimen_263 = 2131494037;
			
			public const int dimen_264 = 2131494038;
			
			public const int dimen_265 = 2131494039;
			
			public const int dimen_266 = 2131494040;
			
			public const int dimen_267 = 2131494041;
			
			public const int dimen_268 = 2131494042;
			
			public const int dimen_269 = 2131494043;
			
			public const int dimen_27 = 2131493801;
			
			public const int dimen_270 = 2131494044;
			
			public const int dimen_271 = 2131494045;
			
			public const int dimen_272 = 2131494046;
			
			public const int dimen_273 = 2131494047;
			
			public const int dimen_274 = 2131494048;
			
			public const int dimen_275 = 2131494049;
			
			public const int dimen_276 = 2131494050;
			
			public const int dimen_277 = 2131494051;
			
			public const int dimen_278 = 2131494052;
			
			public const int dimen_279 = 2131494053;
			
			public const int dimen_28 = 2131493802;
			
			public const int dimen_280 = 2131494054;
			
			public const int dimen_281 = 2131494055;
			
			public const int dimen_282 = 2131494056;
			
			public const int dimen_283 = 2131494057;
			
			public const int dimen_284 = 2131494058;
			
			public const int dimen_285 = 2131494059;
			
			public const int dimen_286 = 2131494060;
			
			public const int dimen_287 = 2131494061;
			
			public const int dimen_288 = 2131494062;
			
			public const int dimen_289 = 2131494063;
			
			public const int dimen_29 = 2131493803;
			
			public const int dimen_290 = 2131494064;
			
			public const int dimen_291 = 2131494065;
			
			public const int dimen_292 = 2131494066;
			
			public const int dimen_293 = 2131494067;
			
			public const int dimen_294 = 2131494068;
			
			public const int dimen_295 = 2131494069;
			
			public const int dimen_296 = 2131494070;
			
			public const int dimen_297 = 2131494071;
			
			public const int dimen_298 = 2131494072;
			
			public const int dimen_299 = 2131494073;
			
			/// <summary>
			/// 2131493774 + 3 = 2131493777, declared after dimen_299 (2131494073).
			/// </summary>
			public const int dimen_3 = 2131493777;
			
			public const int dimen_30 = 2131493804;
			
			public const int dimen_300 = 2131494074;
			
			public const int dimen_301 = 2131494075;
			
			public const int dimen_302 = 2131494076;
			
			public const int dimen_303 = 2131494077;
			
			public const int dimen_304 = 2131494078;
			
			public const int dimen_305 = 2131494079;
			
			public const int dimen_306 = 2131494080;
			
			public const int dimen_307 = 2131494081;
			
			public const int dimen_308 = 2131494082;
			
			public const int dimen_309 = 2131494083;
			
			public const int dimen_31 = 2131493805;
			
			public const int dimen_310 = 2131494084;
			
			public const int dimen_311 = 2131494085;
			
			public const int dimen_312 = 2131494086;
			
			public const int dimen_313 = 2131494087;
			
			public const int dimen_314 = 2131494088;
			
			public const int dimen_315 = 2131494089;
			
			public const int dimen_316 = 2131494090;
			
			public const int dimen_317 = 2131494091;
			
			public const int dimen_318 = 2131494092;
			
			public const int dimen_319 = 2131494093;
			
			public const int dimen_32 = 2131493806;
			
			public const int dimen_320 = 2131494094;
			
			public const int dimen_321 = 2131494095;
			
			public const int dimen_322 = 2131494096;
			
			public const int dimen_323 = 2131494097;
			
			public const int dimen_324 = 2131494098;
			
			public const int dimen_325 = 2131494099;
			
			public const int dimen_326 = 2131494100;
			
			public const int dimen_327 = 2131494101;
			
			public const int dimen_328 = 2131494102;
			
			public const int dimen_329 = 2131494103;
			
			public const int dimen_33 = 2131493807;
			
			public const int dimen_330 = 2131494104;
			
			public const int dimen_331 = 2131494105;
			
			public const int dimen_332 = 2131494106;
			
			public const int dimen_333 = 2131494107;
			
			public const int dimen_334 = 2131494108;
			
			public const int dimen_335 = 2131494109;
			
			public const int dimen_336 = 2131494110;
			
			public const int dimen_337 = 2131494111;
			
			public const int dimen_338 = 2131494112;
			
			public const int dimen_339 = 2131494113;
			
			public const int dimen_34 = 2131493808;
			
			public const int dimen_340 = 2131494114;
			
			public const int dimen_341 = 2131494115;
			
			public const int dimen_342 = 2131494116;
			
			public const int dimen_343 = 2131494117;
			
			public const int dimen_344 = 2131494118;
			
			public const int dimen_345 = 2131494119;
			
			public const int dimen_346 = 2131494120;
			
			public const int dimen_347 = 2131494121;
			
			public const int dimen_348 = 2131494122;
			
			public const int dimen_349 = 2131494123;
			
			public const int dimen_35 = 2131493809;
			
			public const int dimen_350 = 2131494124;
			
			public const int dimen_351 = 2131494125;
			
			public const int dimen_352 = 2131494126;
			
			public const int dimen_353 = 2131494127;
			
			public const int dimen_354 = 2131494128;
			
			public const int dimen_355 = 2131494129;
			
			public const int dimen_356 = 2131494130;
			
			public const int dimen_357 = 2131494131;
			
			public const int dimen_358 = 2131494132;
			
			public const int dimen_359 = 2131494133;
			
			public const int dimen_36 = 2131493810;
			
			public const int dimen_360 = 2131494134;
			
			public const int dimen_361 = 2131494135;
			
			public const int dimen_362 = 2131494136;
			
			public const int dimen_363 = 2131494137;
			
			public const int dimen_364 = 2131494138;
			
			public const int dimen_365 = 2131494139;
			
			public const int dimen_366 = 2131494140;
			
			public const int dimen_367 = 2131494141;
			
			public const int dimen_368 = 2131494142;
			
			public const int dimen_369 = 2131494143;
			
			public const int dimen_37 = 2131493811;
			
			public const int dimen_370 = 2131494144;
			
			public const int dimen_371 = 2131494145;
			
			public const int dimen_372 = 2131494146;
			
			public const int dimen_373 = 2131494147;
			
			public const int dimen_374 = 2131494148;
			
			public const int dimen_375 = 2131494149;
			
			public const int dimen_376 = 2131494150;
			
			public const int dimen_377 = 2131494151;
			
			public const int dimen_378 = 2131494152;
			
			public const int dimen_379 = 2131494153;
			
			public const int dimen_38 = 2131493812;
			
			public const int dimen_380 = 2131494154;
			
			public const int dimen_381 = 2131494155;
			
			public const int dimen_382 = 2131494156;
			
			public const int dimen_383 = 2131494157;
			
			public const int dimen_384 = 2131494158;
			
			public const int dimen_385 = 2131494159;
			
			public const int dimen_386 = 2131494160;
			
			public const int dimen_387 = 2131494161;
			
			public const int dimen_388 = 2131494162;
			
			public const int dimen_389 = 2131494163;
			
			public const int dimen_39 = 2131493813;
			
			public const int dimen_390 = 2131494164;
			
			public const int dimen_391 = 2131494165;
			
			public const int dimen_392 = 2131494166;
			
			public const int dimen_393 = 2131494167;
			
			public const int dimen_394 = 2131494168;
			
			public const int dimen_395 = 2131494169;
			
			public const int dimen_396 = 2131494170;
			
			public const int dimen_397 = 2131494171;
			
			public const int dimen_398 = 2131494172;
			
			public const int dimen_399 = 2131494173;
			
			/// <summary>
			/// 2131493774 + 4 = 2131493778, declared after dimen_399 (2131494173).
			/// </summary>
			public const int dimen_4 = 2131493778;
			
			public const int dimen_40 = 2131493814;
			
			public const int dimen_400 = 2131494174;
			
			public const int dimen_401 = 2131494175;
			
			public const int dimen_402 = 2131494176;
			
			public const int dimen_403 = 2131494177;
			
			public const int dimen_404 = 2131494178;
			
			public const int dimen_405 = 2131494179;
			
			public const int dimen_406 = 2131494180;
			
			public const int dimen_407 = 2131494181;
			
			public const int dimen_408 = 2131494182;
			
			public const int dimen_409 = 2131494183;
			
			public const int dimen_41 = 2131493815;
			
			public const int dimen_410 = 2131494184;
			
			public const int dimen_411 = 2131494185;
			
			public const int dimen_412 = 2131494186;
			
			public const int dimen_413 = 2131494187;
			
			public const int dimen_414 = 2131494188;
			
			public const int dimen_415 = 2131494189;
			
			public const int dimen_416 = 2131494190;
			
			public const int dimen_417 = 2131494191;
			
			public const int dimen_418 = 2131494192;
			
			public const int dimen_419 = 2131494193;
			
			public const int dimen_42 = 2131493816;
			
			public const int dimen_420 = 2131494194;
			
			public const int dimen_421 = 2131494195;
			
			public const int dimen_422 = 2131494196;
			
			public const int dimen_423 = 2131494197;
			
			public const int dimen_424 = 2131494198;
			
			public const int dimen_425 = 2131494199;
			
			public const int dimen_426 = 2131494200;
			
			public const int dimen_427 = 2131494201;
			
			public const int dimen_428 = 2131494202;
			
			public const int dimen_429 = 2131494203;
			
			public const int dimen_43 = 2131493817;
			
			public const int dimen_430 = 2131494204;
			
			public const int dimen_431 = 2131494205;
			
			public const int dimen_432 = 2131494206;
			
			public const int dimen_433 = 2131494207;
			
			public const int dimen_434 = 2131494208;
			
			public const int dimen_435 = 2131494209;
			
			public const int dimen_436 = 2131494210;
			
			public const int dimen_437 = 2131494211;
			
			public const int dimen_438 = 2131494212;
			
			public const int dimen_439 = 2131494213;
			
			public const int dimen_44 = 2131493818;
			
			public const int dimen_440 = 2131494214;
			
			public const int dimen_441 = 2131494215;
			
			public const int dimen_442 = 2131494216;
			
			public const int dimen_443 = 2131494217;
			
			public const int dimen_444 = 2131494218;
			
			public const int dimen_445 = 2131494219;
			
			public const int dimen_446 = 2131494220;
			
			public const int dimen_447 = 2131494221;
			
			public const int dimen_448 = 2131494222;
			
			public const int dimen_449 = 2131494223;
			
			public const int dimen_45 = 2131493819;
			
			public const int dimen_450 = 2131494224;
			
			public const int dimen_451 = 2131494225;
			
			public const int dimen_452 = 2131494226;
			
			public const int dimen_453 = 2131494227;
			
			public const int dimen_454 = 2131494228;
			
			public const int dimen_455 = 2131494229;
			
			public const int dimen_456 = 2131494230;
			
			public const int dimen_457 = 2131494231;
			
			public const int dimen_458 = 2131494232;
			
			public const int dimen_459 = 2131494233;
			
			public const int dimen_46 = 2131493820;
			
			public const int dimen_460 = 2131494234;
			
			public const int dimen_461 = 2131494235;
			
			public const int dimen_462 = 2131494236;
			
			public const int dimen_463 = 2131494237;
			
			public const int dimen_464 = 2131494238;
			
			public const int dimen_465 = 2131494239;
			
			public const int dimen_466 = 2131494240;
			
			public const int dimen_467 = 2131494241;
			
			public const int dimen_468 = 2131494242;
			
			public const int dimen_469 = 2131494243;
			
			public const int dimen_47 = 2131493821;
			
			public const int dimen_470 = 2131494244;
			
			public const int dimen_471 = 2131494245;
			
			public const int dimen_472 = 2131494246;
			
			public const int dimen_473 = 2131494247;
			
			public const int dimen_474 = 2131494248;
			
			public const int dimen_475 = 2131494249;
			
			public const int dimen_476 = 2131494250;
			
			public const int dimen_477 = 2131494251;
			
			public const int dimen_478 = 2131494252;
			
			public const int dimen_479 = 2131494253;
			
			public const int dimen_48 = 2131493822;
			
			public const int dimen_480 = 2131494254;
			
			public const int dimen_481 = 2131494255;
			
			public const int dimen_482 = 2131494256;
			
			public const int dimen_483 = 2131494257;
			
			public const int dimen_484 = 2131494258;
			
			public const int dimen_485 = 2131494259;
			
			public const int dimen_486 = 2131494260;
			
			public const int dimen_487 = 2131494261;
			
			public const int dimen_488 = 2131494262;
			
			public const int dimen_489 = 2131494263;
			
			public const int dimen_49 = 2131493823;
			
			public const int dimen_490 = 2131494264;
			
			public const int dimen_491 = 2131494265;
			
			public const int dimen_492 = 2131494266;
			
			public const int dimen_493 = 2131494267;
			
			public const int dimen_494 = 2131494268;
			
			public const int dimen_495 = 2131494269;
			
			public const int dimen_496 = 2131494270;
			
			public const int dimen_497 = 2131494271;
			
			public const int dimen_498 = 2131494272;
			
			public const int dimen_499 = 2131494273;
			
			/// <summary>
			/// 2131493774 + 5 = 2131493779, declared after dimen_499 (2131494273).
			/// </summary>
			public const int dimen_5 = 2131493779;
			
			public const int dimen_50 = 2131493824;
			
			public const int dimen_500 = 2131494274;
			
			public const int dimen_501 = 2131494275;
			
			public const int dimen_502 = 2131494276;
			
			public const int dimen_503 = 2131494277;
			
			public const int dimen_504 = 2131494278;
			
			public const int dimen_505 = 2131494279;
			
			public const int dimen_506 = 2131494280;
			
			public const int dimen_507 = 2131494281;
			
			public const int dimen_508 = 2131494282;
			
			public const int dimen_509 = 2131494283;
			
			public const int dimen_51 = 2131493825;
			
			public const int dimen_510 = 2131494284;
			
			public const int dimen_511 = 2131494285;
			
			public const int dimen_512 = 2131494286;
			
			public const int dimen_513 = 2131494287;
			
			public const int dimen_514 = 2131494288;
			
			public const int dimen_515 = 2131494289;
			
			public const int dimen_516 = 2131494290;
			
			public const int dimen_517 = 2131494291;
			
			public const int dimen_518 = 2131494292;
			
			public const int dimen_519 = 2131494293;
			
			public const int dimen_52 = 2131493826;
			
			public const int dimen_520 = 2131494294;
			
			public const int dimen_521 = 2131494295;
			
			public const int dimen_522 = 2131494296;
			
			public const int dimen_523 = 2131494297;
			
			public const int dimen_524 = 2131494298;
			
			public const int dimen_525 = 2131494299;
			
			public const int dimen_526 = 2131494300;
			
			public const int dimen_527 = 2131494301;
			
			public const int dimen_528 = 2131494302;
			
			public const int dimen_529 = 2131494303;
			
			public const int dimen_53 = 2131493827;
			
			public const int dimen_530 = 2131494304;
			
			public const int dimen_531 = 2131494305;
			
			public const int dimen_532 = 2131494306;
			
			public const int dimen_533 = 2131494307;
			
			public const int dimen_534 = 2131494308;
			
			public const int dimen_535 = 2131494309;
			
			public const int dimen_536 = 2131494310;
			
			public const int dimen_537 = 2131494311;
			
			public const int dimen_538 = 2131494312;
			
			public const int dimen_539 = 2131494313;
			
			public const int dimen_54 = 2131493828;
			
			public const int dimen_540 = 2131494314;
			
			public const int dimen_541 = 2131494315;
			
			public const int dimen_542 = 2131494316;
			
			public const int dimen_543 = 2131494317;
			
			public const int dimen_544 = 2131494318;
			
			public const int dimen_545 = 2131494319;
			
			public const int dimen_546 = 2131494320;
			
			public const int dimen_547 = 2131494321;
			
			public const int dimen_548 = 2131494322;
			
			public const int dimen_549 = 2131494323;
			
			public const int dimen_55 = 2131493829;
			
			public const int dimen_550 = 2131494324;
			
			public const int dimen_551 = 2131494325;
			
			public const int dimen_552 = 2131494326;
			
			public const int dimen_553 = 2131494327;
			
			public const int dimen_554 = 2131494328;
			
			public const int dimen_555 = 2131494329;
			
			public const int dimen_556 = 2131494330;
			
			public const int dimen_557 = 2131494331;
			
			public const int dimen_558 = 2131494332;
			
			public const int dimen_559 = 2131494333;
			
			public const int dimen_56 = 2131493830;
			
			public const int dimen_560 = 2131494334;
			
			public const int dimen_561 = 2131494335;
			
			public const int dimen_562 = 2131494336;
			
			public const int dimen_563 = 2131494337;
			
			public const int dimen_564 = 2131494338;
			
			public const int dimen_565 = 2131494339;
			
			public const int dimen_566 = 2131494340;
			
			public const int dimen_567 = 2131494341;
			
			public const int dimen_568 = 2131494342;
			
			public const int dimen_569 = 2131494343;
			
			public const int dimen_57 = 2131493831;
			
			public const int dimen_570 = 2131494344;
			
			public const int dimen_571 = 2131494345;
			
			public const int dimen_572 = 2131494346;
			
			public const int dimen_573 = 2131494347;
			
			public const int dimen_574 = 2131494348;
			
			public const int dimen_575 = 2131494349;
			
			public const int dimen_576 = 2131494350;
			
			public const int dimen_577 = 2131494351;
			
			public const int dimen_578 = 2131494352;
			
			public const int dimen_579 = 2131494353;
			
			public const int dimen_58 = 2131493832;
			
			public const int dimen_580 = 2131494354;
			
			public const int dimen_581 = 2131494355;
			
			public const int dimen_582 = 2131494356;
			
			public const int dimen_583 = 2131494357;
			
			public const int dimen_584 = 2131494358;
			
			public const int dimen_585 = 2131494359;
			
			public const int dimen_586 = 2131494360;
			
			public const int dimen_587 = 2131494361;
			
			public const int dimen_588 = 2131494362;
			
			public const int dimen_589 = 2131494363;
			
			public const int dimen_59 = 2131493833;
			
			public const int dimen_590 = 2131494364;
			
			public const int dimen_591 = 2131494365;
			
			public const int dimen_592 = 2131494366;
			
			public const int dimen_593 = 2131494367;
			
			public const int dimen_594 = 2131494368;
			
			public const int dimen_595 = 2131494369;
			
			public const int dimen_596 = 2131494370;
			
			public const int dimen_597 = 2131494371;
			
			public const int dimen_598 = 2131494372;
			
			public const int dimen_599 = 2131494373;
			
			/// <summary>
			/// 2131493774 + 6 = 2131493780, declared after dimen_599 (2131494373).
			/// </summary>
			public const int dimen_6 = 2131493780;
			
			public const int dimen_60 = 2131493834;
			
			public const int dimen_600 = 2131494374;
			
			public const int dimen_601 = 2131494375;
			
			public const int dimen_602 = 2131494376;
			
			public const int dimen_603 = 2131494377;
			
			public const int dimen_604 = 2131494378;
			
			public const int dimen_605 = 2131494379;
			
			public const int dimen_606 = 2131494380;
			
			public const int dimen_607 = 2131494381;
			
			public const int dimen_608 = 2131494382;
			
			public const int dimen_609 = 2131494383;
			
			public const int dimen_61 = 2131493835;
			
			public const int dimen_610 = 2131494384;
			
			public const int dimen_611 = 2131494385;
			
			public const int dimen_612 = 2131494386;
			
			public const int dimen_613 = 2131494387;
			
			public const int dimen_614 = 2131494388;
			
			public const int dimen_615 = 2131494389;
			
			public const int dimen_616 = 2131494390;
			
			public const int dimen_617 = 2131494391;
			
			public const int dimen_618 = 2131494392;
			
			public const int dimen_619 = 2131494393;
			
			public const int dimen_62 = 2131493836;
			
			public const int dimen_620 = 2131494394;
			
			public const int dimen_621 = 2131494395;
			
			public const int dimen_622 = 2131494396;
			
			public const int dimen_623 = 2131494397;
			
			public const int dimen_624 = 2131494398;
			
			public const int dimen_625 = 2131494399;
			
			public const int dimen_626 = 2131494400;
			
			public const int dimen_627 = 2131494401;
			
			public const int dimen_628 = 2131494402;
			
			public const int dimen_629 = 2131494403;
			
			public const int dimen_63 = 2131493837;
			
			public const int dimen_630 = 2131494404;
			
			public const int dimen_631 = 2131494405;
			
			public const int dimen_632 = 2131494406;
			
			public const int dimen_633 = 2131494407;
			
			public const int dimen_634 = 2131494408;
			
			public const int dimen_635 = 2131494409;
			
			public const int dimen_636 = 2131494410;
			
			public const int dimen_637 = 2131494411;
			
			public const int dimen_638 = 2131494412;
			
			public const int dimen_639 = 2131494413;
			
			public const int dimen_64 = 2131493838;
			
			public const int dimen_640 = 2131494414;
			
			public const int dimen_641 = 2131494415;
			
			public const int dimen_642 = 2131494416;
			
			public const int dimen_643 = 2131494417;
			
			public const int dimen_644 = 2131494418;
			
			public const int dimen_645 = 2131494419;
			
			public const int dimen_646 = 2131494420;
			
			public const int dimen_647 = 2131494421;
			
			public const int dimen_648 = 2131494422;
			
			public const int dimen_649 = 2131494423;
			
			public const int dimen_65 = 2131493839;
			
			public const int dimen_650 = 2131494424;
			
			public const int dimen_651 = 2131494425;
			
			public const int dimen_652 = 2131494426;
			
			public const int dimen_653 = 2131494427;
			
			public const int dimen_654 = 2131494428;
			
			public const int dimen_655 = 2131494429;
			
			public const int dimen_656 = 2131494430;
			
			public const int dimen_657 = 2131494431;
			
			public const int dimen_658 = 2131494432;
			
			public const int dimen_659 = 2131494433;
			
			public const int dimen_66 = 2131493840;
			
			public const int dimen_660 = 2131494434;
			
			public const int dimen_661 = 2131494435;
			
			public const int dimen_662 = 2131494436;
			
			public const int dimen_663 = 2131494437;
			
			public const int dimen_664 = 2131494438;
			
			public const int dimen_665 = 2131494439;
			
			public const int dimen_666 = 2131494440;
			
			public const int dimen_667 = 2131494441;
			
			public const int dimen_668 = 2131494442;
			
			public const int dimen_669 = 2131494443;
			
			public const int dimen_67 = 2131493841;
			
			public const int dimen_670 = 2131494444;
			
			public const int dimen_671 = 2131494445;
			
			public const int dimen_672 = 2131494446;
			
			public const int dimen_673 = 2131494447;
			
			public const int dimen_674 = 2131494448;
			
			public const int dimen_675 = 2131494449;
			
			public const int dimen_676 = 2131494450;
			
			public const int dimen_677 = 2131494451;
			
			public const int dimen_678 = 2131494452;
			
			public const int dimen_679 = 2131494453;
			
			public const int dimen_68 = 2131493842;
			
			public const int dimen_680 = 2131494454;
			
			public const int dimen_681 = 2131494455;
			
			public const int dimen_682 = 2131494456;
			
			public const int dimen_683 = 2131494457;
			
			public const int dimen_684 = 2131494458;
			
			public const int dimen_685 = 2131494459;
			
			public const int dimen_686 = 2131494460;
			
			public const int dimen_687 = 2131494461;
			
			public const int dimen_688 = 2131494462;
			
			public const int dimen_689 = 2131494463;
			
			public const int dimen_69 = 2131493843;
			
			public const int dimen_690 = 2131494464;
			
			public const int dimen_691 = 2131494465;
			
			public const int dimen_692 = 2131494466;
			
			public const int dimen_693 = 2131494467;
			
			public const int dimen_694 = 2131494468;
			
			public const int dimen_695 = 2131494469;
			
			public const int dimen_696 = 2131494470;
			
			public const int dimen_697 = 2131494471;
			
			public const int dimen_698 = 2131494472;
			
			public const int dimen_699 = 2131494473;
			
			/// <summary>
			/// 2131493774 + 7 = 2131493781, declared after dimen_699 (2131494473).
			/// </summary>
			public const int dimen_7 = 2131493781;
			
			public const int dimen_70 = 2131493844;
			
			public const int dimen_700 = 2131494474;
			
			public const int dimen_701 = 2131494475;
			
			public const int dimen_702 = 2131494476;
			
			public const int dimen_703 = 2131494477;
			
			public const int dimen_704 = 2131494478;
			
			public const int dimen_705 = 2131494479;
			
			public const int dimen_706 = 2131494480;
			
			public const int dimen_707 = 2131494481;
			
			public const int dimen_708 = 2131494482;
			
			public const int dimen_709 = 2131494483;
			
			public const int dimen_71 = 2131493845;
			
			public const int dimen_710 = 2131494484;
			
			public const int dimen_711 = 2131494485;
			
			public const int dimen_712 = 2131494486;
			
			public const int dimen_713 = 2131494487;
			
			public const int dimen_714 = 2131494488;
			
			public const int dimen_715 = 2131494489;
			
			public const int dimen_716 = 2131494490;
			
			public const int dimen_717 = 2131494491;
			
			public const int dimen_718 = 2131494492;
			
			public const int dimen_719 = 2131494493;
			
			public const int dimen_72 = 2131493846;
			
			public const int dimen_720 = 2131494494;
			
			public const int dimen_721 = 2131494495;
			
			public const int dimen_722 = 2131494496;
			
			public const int dimen_723 = 2131494497;
			
			public const int dimen_724 = 2131494498;
			
			public const int dimen_725 = 2131494499;
			
			public const int dimen_726 = 2131494500;
			
			public const int dimen_727 = 2131494501;
			
			public const int dimen_728 = 2131494502;
			
			public const int dimen_729 = 2131494503;
			
			public const int dimen_73 = 2131493847;
			
			public const int dimen_730 = 2131494504;
			
			public const int dimen_731 = 2131494505;
			
			public const int dimen_732 = 2131494506;
			
			public const int dimen_733 = 2131494507;
			
			public const int dimen_734 = 2131494508;
			
			public const int dimen_735 = 2131494509;
			
			public const int dimen_736 = 2131494510;
			
			public const int dimen_737 = 2131494511;
			
			public const int dimen_738 = 2131494512;
			
			public const int dimen_739 = 2131494513;
			
			public const int dimen_74 = 2131493848;
			
			public const int dimen_740 = 2131494514;
			
			public const int dimen_741 = 2131494515;
			
			public const int dimen_742 = 2131494516;
			
			public const int dimen_743 = 2131494517;
			
			public const int dimen_744 = 2131494518;
			
			public const int dimen_745 = 2131494519;
			
			public const int dimen_746 = 2131494520;
			
			public const int dimen_747 = 2131494521;
			
			public const int dimen_748 = 2131494522;
			
			public const int dimen_749 = 2131494523;
			
			public const int dimen_75 = 2131493849;
			
			public const int dimen_750 = 2131494524;
			
			public const int dimen_751 = 2131494525;
			
			public const int dimen_752 = 2131494526;
			
			public const int dimen_753 = 2131494527;
			
			public const int dimen_754 = 2131494528;
			
			public const int dimen_755 = 2131494529;
			
			public const int dimen_756 = 2131494530;
			
			public const int dimen_757 = 2131494531;
			
			public const int dimen_758 = 2131494532;
			
			public const int dimen_759 = 2131494533;
			
			public const int dimen_76 = 2131493850;
			
			public const int dimen_760 = 2131494534;
			
			public const int dimen_761 = 2131494535;
			
			public const int dimen_762 = 2131494536;
			
			public const int dimen_763 = 2131494537;
			
			public const int dimen_764 = 2131494538;
			
			public const int dimen_765 = 2131494539;
			
			public const int dimen_766 = 2131494540;
			
			public const int dimen_767 = 2131494541;
			
			public const int dimen_768 = 2131494542;
			
			public const int dimen_769 = 2131494543;
			
			public const int dimen_77 = 2131493851;
			
			public const int dimen_770 = 2131494544;
			
			public const int dimen_771 = 2131494545;
			
			public const int dimen_772 = 2131494546;
			
			public const int dimen_773 = 2131494547;
			
			public const int dimen_774 = 2131494548;
			
			public const int dimen_775 = 2131494549;
			
			public const int dimen_776 = 2131494550;
			
			public const int dimen_777 = 2131494551;
			
			public const int dimen_778 = 2131494552;
			
			public const int dimen_779 = 2131494553;
			
			public const int dimen_78 = 2131493852;
			
			public const int dimen_780 = 2131494554;
			
			public const int dimen_781 = 2131494555;
			
			public const int dimen_782 = 2131494556;
			
			public const int dimen_783 = 2131494557;
			
			public const int dimen_784 = 2131494558;
			
			public const int dimen_785 = 2131494559;
			
			public const int dimen_786 = 2131494560;
			
			public const int dimen_787 = 2131494561;
			
			public const int dimen_788 = 2131494562;
			
			public const int dimen_789 = 2131494563;
			
			public const int dimen_79 = 2131493853;
			
			public const int dimen_790 = 2131494564;
			
			public const int dimen_791 = 2131494565;
			
			public const int dimen_792 = 2131494566;
			
			public const int dimen_793 = 2131494567;
			
			public const int dimen_794 = 2131494568;
			
			public const int dimen_795 = 2131494569;
			
			public const int dimen_796 = 2131494570;
			
			public const int dimen_797 = 2131494571;
			
			public const int dimen_798 = 2131494572;
			
			public const int dimen_799 = 2131494573;
			
			/// <summary>
			/// 2131493774 + 8 = 2131493782, followed only by dimen_80 and dimen_800 before the
			/// two-digit run dimen_81 to dimen_89.
			/// </summary>
			public const int dimen_8 = 2131493782;
			
			public const int dimen_80 = 2131493854;
			
			/// <summary>
			/// At 2131494574 (2131493774 + 800) this is the top of the dimen_N series. The font
			/// series starts at the very next number, 2131494575.
			/// </summary>
			public const int dimen_800 = 2131494574;
			
			public const int dimen_81 = 2131493855;
			
			public const int dimen_82 = 2131493856;
			
			public const int dimen_83 = 2131493857;
			
			public const int dimen_84 = 2131493858;
			
			public const int dimen_85 = 2131493859;
			
			public const int dimen_86 = 2131493860;
			
			public const int dimen_87 = 2131493861;
			
			public const int dimen_88 = 2131493862;
			
			public const int dimen_89 = 2131493863;
			
			/// <summary>
			/// 2131493774 + 9 = 2131493783; only dimen_90 to dimen_99 follow in this series.
			/// </summary>
			public const int dimen_9 = 2131493783;
			
			public const int dimen_90 = 2131493864;
			
			public const int dimen_91 = 2131493865;
			
			public const int dimen_92 = 2131493866;
			
			public const int dimen_93 = 2131493867;
			
			public const int dimen_94 = 2131493868;
			
			public const int dimen_95 = 2131493869;
			
			public const int dimen_96 = 2131493870;
			
			public const int dimen_97 = 2131493871;
			
			public const int dimen_98 = 2131493872;
			
			/// <summary>
			/// Declared last among the dimen_N names but valued at 2131493774 + 99 = 2131493873.
			/// The series maximum is dimen_800.
			/// </summary>
			public const int dimen_99 = 2131493873;
			
			/// <summary>
			/// This pair takes 2131492938 and 2131492939, the first two numbers after the top abc_
			/// value (2131492937). It is distinct from abc_disabled_alpha_material_dark and
			/// abc_disabled_alpha_material_light above.
			/// </summary>
			public const int disabled_alpha_material_dark = 2131492938;
			
			public const int disabled_alpha_material_light = 2131492939;
			
			/// <summary>
			/// Every fontN constant equals 2131494574 + N for N from 1 to 200, so font1 =
			/// 2131494575, one past dimen_800. The names follow the same text ordering as the dimen
			/// series: font1, font10, font100 and so on.
			/// </summary>
			public const int font1 = 2131494575;
			
			/// <summary>
			/// 2131494574 + 10 = 2131494584; font100 through font109 come between this and font11.
			/// </summary>
			public const int font10 = 2131494584;
			
			/// <summary>
			/// 2131494574 + 100 = 2131494674. The three-digit font names run only up to font200, so
			/// after font2 and font20 no three-digit forms appear.
			/// </summary>
			public const int font100 = 2131494674;
			
			public const int font101 = 2131494675;
			
			public const int font102 = 2131494676;
			
			public const int font103 = 2131494677;
			
			public const int font104 = 2131494678;
			
			public const int font105 = 2131494679;
			
			public const int font106 = 2131494680;
			
			public const int font107 = 2131494681;
			
			public const int font108 = 2131494682;
			
			public const int font109 = 2131494683;
			
			public const int font11 = 2131494585;
			
			public const int font110 = 2131494684;
			
			public const int font111 = 2131494685;
			
			public const int font112 = 2131494686;
			
			public const int font113 = 2131494687;
			
			public const int font114 = 2131494688;
			
			public const int font115 = 2131494689;
			
			public const int font116 = 2131494690;
			
			public const int font117 = 2131494691;
			
			public const int font118 = 2131494692;
			
			public const int font119 = 2131494693;
			
			public const int font12 = 2131494586;
			
			public const int font120 = 2131494694;
			
			public const int font121 = 2131494695;
			
			public const int font122 = 2131494696;
			
			public const int font123 = 2131494697;
			
			public const int font124 = 2131494698;
			
			public const int font125 = 2131494699;
			
			public const int font126 = 2131494700;
			
			public const int font127 = 2131494701;
			
			public const int font128 = 2131494702;
			
			public const int font129 = 2131494703;
			
			public const int font13 = 2131494587;
			
			public const int font130 = 2131494704;
			
			public const int font131 = 2131494705;
			
			public const int font132 = 2131494706;
			
			public const int font133 = 2131494707;
			
			public const int font134 = 2131494708;
			
			public const int font135 = 2131494709;
			
			public const int font136 = 2131494710;
			
			public const int font137 = 2131494711;
			
			public const int font138 = 2131494712;
			
			public const int font139 = 2131494713;
			
			public const int font14 = 2131494588;
			
			public const int font140 = 2131494714;
			
			public const int font141 = 2131494715;
			
			public const int font142 = 2131494716;
			
			public const int font143 = 2131494717;
			
			public const int font144 = 2131494718;
			
			public const int font145 = 2131494719;
			
			public const int font146 = 2131494720;
			
			public const int font147 = 2131494721;
			
			public const int font148 = 2131494722;
			
			public const int font149 = 2131494723;
			
			public const int font15 = 2131494589;
			
			public const int font150 = 2131494724;
			
			public const int font151 = 2131494725;
			
			public const int font152 = 2131494726;
			
			public const int font153 = 2131494727;
			
			public const int font154 = 2131494728;
			
			public const int font155 = 2131494729;
			
			public const int font156 = 2131494730;
			
			public const int font157 = 2131494731;
			
			public const int font158 = 2131494732;
			
			public const int font159 = 2131494733;
			
			public const int font16 = 2131494590;
			
			public const int font160 = 2131494734;
			
			public const int font161 = 2131494735;
			
			public const int font162 = 2131494736;
			
			public const int font163 = 2131494737;
			
			public const int font164 = 2131494738;
			
			public const int font165 = 2131494739;
			
			public const int font166 = 2131494740;
			
			public const int font167 = 2131494741;
			
			public const int font168 = 2131494742;
			
			public const int font169 = 2131494743;
			
			public const int font17 = 2131494591;
			
			public const int font170 = 2131494744;
			
			public const int font171 = 2131494745;
			
			public const int font172 = 2131494746;
			
			public const int font173 = 2131494747;
			
			public const int font174 = 2131494748;
			
			public const int font175 = 2131494749;
			
			public const int font176 = 2131494750;
			
			public const int font177 = 2131494751;
			
			public const int font178 = 2131494752;
			
			public const int font179 = 2131494753;
			
			public const int font18 = 2131494592;
			
			public const int font180 = 2131494754;
			
			public const int font181 = 2131494755;
			
			public const int font182 = 2131494756;
			
			public const int font183 = 2131494757;
			
			public const int font184 = 2131494758;
			
			public const int font185 = 2131494759;
			
			public const int font186 = 2131494760;
			
			public const int font187 = 2131494761;
			
			public const int font188 = 2131494762;
			
			public const int font189 = 2131494763;
			
			public const int font19 = 2131494593;
			
			public const int font190 = 2131494764;
			
			public const int font191 = 2131494765;
			
			public const int font192 = 2131494766;
			
			public const int font193 = 2131494767;
			
			public const int font194 = 2131494768;
			
			public const int font195 = 2131494769;
			
			public const int font196 = 2131494770;
			
			public const int font197 = 2131494771;
			
			public const int font198 = 2131494772;
			
			public const int font199 = 2131494773;
			
			/// <summary>
			/// font2 = 2131494576 follows font199 (2131494773) in declaration. It is followed by
			/// font20 and font200 before font21.
			/// </summary>
			public const int font2 = 2131494576;
			
			public const int font20 = 2131494594;
			
			/// <summary>
			/// At 2131494774 (2131494574 + 200) this is the highest value in the class and the
			/// upper bound of the shared range.
			/// </summary>
			public const int font200 = 2131494774;
			
			/// <summary>
			/// From font21 on, no three-digit forms exist, so the names now rise one by one:
			/// 2131494595, 2131494596 and so on, with single-digit names such as font3 interleaved
			/// by text sort.
			/// </summary>
			public const int font21 = 2131494595;
			
			public const int font22 = 2131494596;
			
			public const int font23 = 2131494597;
			
			public const int font24 = 2131494598;
			
			public const int font25 = 2131494599;
			
			public const int font26 = 2131494600;
			
			public const int font27 = 2131494601;
			
			public const int font28 = 2131494602;
			
			public const int font29 = 2131494603;
			
			/// <summary>
			/// 2131494574 + 3 = 2131494577, placed after font29 because the single-digit name sorts
			/// after its two-digit forms' prefix.
			/// </summary>
			public const int font3 = 2131494577;
			
			public const int font30 = 2131494604;
			
			public const int font31 = 2131494605;
			
			public const int font32 = 2131494606;
			
			public const int font33 = 2131494607;
			
			public const int font34 = 2131494608;
			
			public const int font35 = 2131494609;
			
			public const int font36 = 2131494610;
			
			public const int font37 = 2131494611;
			
			public const int font38 = 2131494612;
			
			public const int font39 = 2131494613;
			
			public const int font4 = 2131494578;
			
			public const int font40 = 2131494614;
			
			public const int font41 = 2131494615;
			
			public const int font42 = 2131494616;
			
			public const int font43 = 2131494617;
			
			public const int font44 = 2131494618;
			
			public const int font45 = 2131494619;
			
			public const int font46 = 2131494620;
			
			public const int font47 = 2131494621;
			
			public const int font48 = 2131494622;
			
			public const int font49 = 2131494623;
			
			public const int font5 = 2131494579;
			
			public const int font50 = 2131494624;
			
			public const int font51 = 2131494625;
			
			public const int font52 = 2131494626;
			
			public const int font53 = 2131494627;
			
			public const int font54 = 2131494628;
			
			public const int font55 = 2131494629;
			
			public const int font56 = 2131494630;
			
			public const int font57 = 2131494631;
			
			public const int font58 = 2131494632;
			
			public const int font59 = 2131494633;
			
			public const int font6 = 2131494580;
			
			public const int font60 = 2131494634;
			
			public const int font61 = 2131494635;
			
			public const int font62 = 2131494636;
			
			public const int font63 = 2131494637;
			
			public const int font64 = 2131494638;
			
			public const int font65 = 2131494639;
			
			public const int font66 = 2131494640;
			
			public const int font67 = 2131494641;
			
			public const int font68 = 2131494642;
			
			public const int font69 = 2131494643;
			
			public const int font7 = 2131494581;
			
			public const int font70 = 2131494644;
			
			public const int font71 = 2131494645;
			
			public const int font72 = 2131494646;
			
			public const int font73 = 2131494647;
			
			public const int font74 = 2131494648;
			
			public const int font75 = 2131494649;
			
			public const int font76 = 2131494650;
			
			public const int font77 = 2131494651;
			
			public const int font78 = 2131494652;
			
			public const int font79 = 2131494653;
			
			public const int font8 = 2131494582;
			
			public const int font80 = 2131494654;
			
			public const int font81 = 2131494655;
			
			public const int font82 = 2131494656;
			
			public const int font83 = 2131494657;
			
			public const int font84 = 2131494658;
			
			public const int font85 = 2131494659;
			
			public const int font86 = 2131494660;
			
			public const int font87 = 2131494661;
			
			public const int font88 = 2131494662;
			
			public const int font89 = 2131494663;
			
			/// <summary>
			/// 2131494574 + 9 = 2131494583; only font90 to font99 follow it in this series.
			/// </summary>
			public const int font9 = 2131494583;
			
			public const int font90 = 2131494664;
			
			public const int font91 = 2131494665;
			
			public const int font92 = 2131494666;
			
			public const int font93 = 2131494667;
			
			public const int font94 = 2131494668;
			
			public const int font95 = 2131494669;
			
			public const int font96 = 2131494670;
			
			public const int font97 = 2131494671;
			
			public const int font98 = 2131494672;
			
			/// <summary>
			/// Declared last in the font series, at 2131494574 + 99 = 2131494673. The series
			/// maximum is font200.
			/// </summary>
			public const int font99 = 2131494673;
			
			/// <summary>
			/// The three highlight_ names hold 2131492940 through 2131492942 in declared order,
			/// directly after the disabled_alpha pair.
			/// </summary>
			public const int highlight_alpha_material_colored = 2131492940;
			
			public const int highlight_alpha_material_dark = 2131492941;
			
			public const int highlight_alpha_material_light = 2131492942;
			
			/// <summary>
			/// The four hint_ names hold 2131492943 through 2131492946 in declared order. The dark
			/// and light variants alternate, so each _dark value is one below its _light partner.
			/// </summary>
			public const int hint_alpha_material_dark = 2131492943;
			
			public const int hint_alpha_material_light = 2131492944;
			
			public const int hint_pressed_alpha_material_dark = 2131492945;
			
			public const int hint_pressed_alpha_material_light = 2131492946;
			
			/// <summary>
			/// The 15 notification_ names use 2131492955 through 2131492958 and 2131492964 through
			/// 2131492974. The compat_ run (2131492959 to 2131492963) fills the gap between those
			/// two parts.
			/// </summary>
			public const int notification_action_icon_size = 2131492964;
			
			public const int notification_action_text_size = 2131492965;
			
			public const int notification_big_circle_margin = 2131492966;
			
			/// <summary>
			/// 2131492956 belongs to the lower notification part. Declaration order interleaves the
			/// two parts, so names with low values (for example 2131492955 further down) sit among
			/// names valued 2131492964 and above.
			/// </summary>
			public const int notification_content_margin_start = 2131492956;
			
			public const int notification_large_icon_height = 2131492967;
			
			public const int notification_large_icon_width = 2131492968;
			
			/// <summary>
			/// 2131492957, with notification_media_narrow_margin next at 2131492958, completes the
			/// lower part apart from notification_right_side_padding_top.
			/// </summary>
			public const int notification_main_column_padding_top = 2131492957;
			
			public const int notification_media_narrow_margin = 2131492958;
			
			public const int notification_right_icon_size = 2131492969;
			
			/// <summary>
			/// At 2131492955 this is the lowest notification_ value, one above
			/// tooltip_y_offset_touch (2131492954), although it is declared after most of its
			/// group.
			/// </summary>
			public const int notification_right_side_padding_top = 2131492955;
			
			public const int notification_small_icon_background_padding = 2131492970;
			
			public const int notification_small_icon_size_as_large = 2131492971;
			
			public const int notification_subtext_size = 2131492972;
			
			public const int notification_top_pad = 2131492973;
			
			/// <summary>
			/// At 2131492974 this is the highest notification_ value. The next number, 2131492975,
			/// is dimen1, so the named constants and the dimenN series meet with no gap.
			/// </summary>
			public const int notification_top_pad_large_text = 2131492974;
			
			/// <summary>
			/// The eight tooltip_ names hold 2131492947 through 2131492954 in declared order,
			/// between the hint_ run (ending 2131492946) and notification_right_side_padding_top
			/// (2131492955).
			/// </summary>
			public const int tooltip_corner_radius = 2131492947;
			
			public const int tooltip_horizontal_padding = 2131492948;
			
			public const int tooltip_margin = 2131492949;
			
			public const int tooltip_precise_anchor_extra_offset = 2131492950;
			
			public const int tooltip_precise_anchor_threshold = 2131492951;
			
			public const int tooltip_vertical_padding = 2131492952;
			
			public const int tooltip_y_offset_non_touch = 2131492953;
			
			/// <summary>
			/// Declared last in the class, at 2131492954. Since the class ends here, any new name
			/// added to Dimension needs a number that does not collide with the 2131492864 to
			/// 2131494774 range used above.
			/// </summary>
			public const int tooltip_y_offset_touch = 2131492954;
		}
	}
}
