#pragma warning disable 1591

namespace Velvolor.Android {
	
	
	public partial class Resource {
		public partial class Dimension {
			
			static Dimension() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension() {
			}
		}
		
		public partial class Drawable {
			
			// aapt resource value: 0x7f020000
			public const int abc_ab_share_pack_mtrl_alpha = 2130837504;
			
			// aapt resource value: 0x7f020001
			public const int abc_action_bar_item_background_material = 2130837505;
			
			// aapt resource value: 0x7f020002
			public const int abc_btn_borderless_material = 2130837506;
			
			// aapt resource value: 0x7f020003
			public const int abc_btn_check_material = 2130837507;
			
			// aapt resource value: 0x7f020004
			public const int abc_btn_check_to_on_mtrl_000 = 2130837508;
			
			// aapt resource value: 0x7f020005
			public const int abc_btn_check_to_on_mtrl_015 = 2130837509;
			
			// aapt resource value: 0x7f020006
			public const int abc_btn_colored_material = 2130837510;
			
			// aapt resource value: 0x7f020007
			public const int abc_btn_default_mtrl_shape = 2130837511;
			
			// aapt resource value: 0x7f020008
			public const int abc_btn_radio_material = 2130837512;
			
			// aapt resource value: 0x7f020009
			public const int abc_btn_radio_to_on_mtrl_000 = 2130837513;
			
			// aapt resource value: 0x7f02000a
			public const int abc_btn_radio_to_on_mtrl_015 = 2130837514;
			
			// aapt resource value: 0x7f02000b
			public const int abc_btn_switch_to_on_mtrl_00001 = 2130837515;
			
			// aapt resource value: 0x7f02000c
			public const int abc_btn_switch_to_on_mtrl_00012 = 2130837516;
			
			// aapt resource value: 0x7f02000d
			public const int abc_cab_background_internal_bg = 2130837517;
			
			// aapt resource value: 0x7f02000e
			public const int abc_cab_background_top_material = 2130837518;
			
			// aapt resource value: 0x7f02000f
			public const int abc_cab_background_top_mtrl_alpha = 2130837519;
			
			// aapt resource value: 0x7f020010
			public const int abc_control_background_material = 2130837520;
			
			// aapt resource value: 0x7f020011
			public const int abc_dialog_material_background = 2130837521;
			
			// aapt resource value: 0x7f020012
			public const int abc_edit_text_material = 2130837522;
			
			// aapt resource value: 0x7f020013
			public const int abc_ic_ab_back_material = 2130837523;
			
			// aapt resource value: 0x7f020014
			public const int abc_ic_arrow_drop_right_black_24dp = 2130837524;
			
			// aapt resource value: 0x7f020015
			public const int abc_ic_clear_material = 2130837525;
			
			// aapt resource value: 0x7f020016
			public const int abc_ic_commit_search_api_mtrl_alpha = 2130837526;
			
			// aapt resource value: 0x7f020017
			public const int abc_ic_go_search_api_material = 2130837527;
			
			// aapt resource value: 0x7f020018
			public const int abc_ic_menu_copy_mtrl_am_alpha = 2130837528;
			
			// aapt resource value: 0x7f020019
			public const int abc_ic_menu_cut_mtrl_alpha = 2130837529;
			
			// aapt resource value: 0x7f02001a
			public const int abc_ic_menu_overflow_material = 2130837530;
			
			// aapt resource value: 0x7f02001b
			public const int abc_ic_menu_paste_mtrl_am_alpha = 2130837531;
			
			// aapt resource value: 0x7f02001c
			public const int abc_ic_menu_selectall_mtrl_alpha = 2130837532;
			
			// aapt resource value: 0x7f02001d
			public const int abc_ic_menu_share_mtrl_alpha = 2130837533;
			
			// aapt resource value: 0x7f02001e
			public const int abc_ic_search_api_material = 2130837534;
			
			// aapt resource value: 0x7f02001f
			public const int abc_ic_star_black_16dp = 2130837535;
			
			// aapt resource value: 0x7f020020
			public const int abc_ic_star_black_36dp = 2130837536;
			
			// aapt resource value: 0x7f020021
			public const int abc_ic_star_black_48dp = 2130837537;
			
			// aapt resource value: 0x7f020022
			public const int abc_ic_star_half_black_16dp = 2130837538;
			
			// aapt resource value: 0x7f020023
			public const int abc_ic_star_half_black_36dp = 2130837539;
			
			// aapt resource value: 0x7f020024
			public const int abc_ic_star_half_black_48dp = 2130837540;
			
			// aapt resource value: 0x7f020025
			public const int abc_ic_voice_search_api_material = 2130837541;
			
			// aapt resource value: 0x7f020026
			public const int abc_item_background_holo_dark = 2130837542;
			
			// aapt resource value: 0x7f020027
			public const int abc_item_background_holo_light = 2130837543;
			
			// aapt resource value: 0x7f020028
			public const int abc_list_divider_mtrl_alpha = 2130837544;
			
			// aapt resource value: 0x7f020029
			public const int abc_list_focused_holo = 2130837545;
			
			// aapt resource value: 0x7f02002a
			public const int abc_list_longpressed_holo = 2130837546;
			
			// aapt resource value: 0x7f02002b
			public const int abc_list_pressed_holo_dark = 2130837547;
			
			// aapt resource value: 0x7f02002c
			public const int abc_list_pressed_holo_light = 2130837548;
			
			// aapt resource value: 0x7f02002d
			public const int abc_list_selector_background_transition_holo_dark = 2130837549;
			
			// aapt resource value: 0x7f02002e
			public const int abc_list_selector_background_transition_holo_light = 2130837550;
			
			// aapt resource value: 0x7f02002f
			public const int abc_list_selector_disabled_holo_dark = 2130837551;
			
			// aapt resource value: 0x7f020030
			public const int abc_list_selector_disabled_holo_light = 2130837552;
			
			// aapt resource value: 0x7f020031
			public const int abc_list_selector_holo_dark = 2130837553;
			
			// aapt resource value: 0x7f020032
			public const int abc_list_selector_holo_light = 2130837554;
			
			// aapt resource value: 0x7f020033
			public const int abc_menu_hardkey_panel_mtrl_mult = 2130837555;
			
			// aapt resource value: 0x7f020034
			public const int abc_popup_background_mtrl_mult = 2130837556;
			
			// aapt resource value: 0x7f020035
			public const int abc_ratingbar_indicator_material = 2130837557;
			
			// aapt resource value: 0x7f020036
			public const int abc_ratingbar_material = 2130837558;
			
			// aapt resource value: 0x7f020037
			public const int abc_ratingbar_small_material = 2130837559;
			
			// aapt resource value: 0x7f020038
			public const int abc_scrubber_control_off_mtrl_alpha = 2130837560;
			
			// aapt resource value: 0x7f020039
			public const int abc_scrubber_control_to_pressed_mtrl_000 = 2130837561;
			
			// aapt resource value: 0x7f02003a
			public const int abc_scrubber_control_to_pressed_mtrl_005 = 2130837562;
			
			// aapt resource value: 0x7f02003b
			public const int abc_scrubber_primary_mtrl_alpha = 2130837563;
			
			// aapt resource value: 0x7f02003c
			public const int abc_scrubber_track_mtrl_alpha = 2130837564;
			
			// aapt resource value: 0x7f02003d
			public const int abc_seekbar_thumb_material = 2130837565;
			
			// aapt resource value: 0x7f02003e
			public const int abc_seekbar_tick_mark_material = 2130837566;
			
			// aapt resource value: 0x7f02003f
			public const int abc_seekbar_track_material = 2130837567;
			
			// aapt resource value: 0x7f020040
			public const int abc_spinner_mtrl_am_alpha = 2130837568;
			
			// aapt resource value: 0x7f020041
			public const int abc_spinner_textfield_background_material = 2130837569;
			
			// aapt resource value: 0x7f020042
			public const int abc_switch_thumb_material = 2130837570;
			
			// aapt resource value: 0x7f020043
			public const int abc_switch_track_mtrl_alpha = 2130837571;
			
			// aapt resource value: 0x7f020044
			public const int abc_tab_indicator_material = 2130837572;
			
			// aapt resource value: 0x7f020045
			public const int abc_tab_indicator_mtrl_alpha = 2130837573;
			
			// aapt resource value: 0x7f020046
			public const int abc_text_cursor_material = 2130837574;
			
			// aapt resource value: 0x7f020047
			public const int abc_text_select_handle_left_mtrl_dark = 2130837575;
			
			// aapt resource value: 0x7f020048
			public const int abc_text_select_handle_left_mtrl_light = 2130837576;
			
			// aapt resource value: 0x7f020049
			public const int abc_text_select_handle_middle_mtrl_dark = 2130837577;
			
			// aapt resource value: 0x7f02004a
			public const int abc_text_select_handle_middle_mtrl_light = 2130837578;
			
			// aapt resource value: 0x7f02004b
			public const int abc_text_select_handle_right_mtrl_dark = 2130837579;
			
			// aapt resource value: 0x7f02004c
			public const int abc_text_select_handle_right_mtrl_light = 2130837580;
			
			// aapt resource value: 0x7f02004d
			public const int abc_textfield_activated_mtrl_alpha = 2130837581;
			
			// aapt resource value: 0x7f02004e
			public const int abc_textfield_default_mtrl_alpha = 2130837582;
			
			// aapt resource value: 0x7f02004f
			public const int abc_textfield_search_activated_mtrl_alpha = 2130837583;
			
			// aapt resource value: 0x7f020050
			public const int abc_textfield_search_default_mtrl_alpha = 2130837584;
			
			// aapt resource value: 0x7f020051
			public const int abc_textfield_search_material = 2130837585;
			
			// aapt resource value: 0x7f020052
			public const int abc_vector_test = 2130837586;
			
			// aapt resource value: 0x7f020053
			public const int action_bar_bg = 2130837587;
			
			// aapt resource value: 0x7f020054
			public const int active_table_icon = 2130837588;
			
			// aapt resource value: 0x7f020055
			public const int active_table_number_icon = 2130837589;
			
			// aapt resource value: 0x7f020056
			public const int adda_avtaar = 2130837590;
			
			// aapt resource value: 0x7f020057
			public const int arrange_card_msg_bg = 2130837591;
			
			// aapt resource value: 0x7f020058
			public const int avtaar = 2130837592;
			
			// aapt resource value: 0x7f020059
			public const int axis_bank = 2130837593;
			
			// aapt resource value: 0x7f02005a
			public const int backcard_bg = 2130837594;
			
			// aapt resource value: 0x7f02005b
			public const int banking_alert = 2130837595;
			
			// aapt resource value: 0x7f02005c
			public const int banking_arrow = 2130837596;
			
			// aapt resource value: 0x7f02005d
			public const int banking_avatar = 2130837597;
			
			// aapt resource value: 0x7f02005e
			public const int banking_bonus_codes = 2130837598;
			
			// aapt resource value: 0x7f02005f
			public const int banking_bonuscode_bck = 2130837599;
			
			// aapt resource value: 0x7f020060
			public const int banking_btn_red = 2130837600;
			
			// aapt resource value: 0x7f020061
			public const int banking_edt_bck = 2130837601;
			
			// aapt resource value: 0x7f020062
			public const int banking_edt_bck_gray = 2130837602;
			
			// aapt resource value: 0x7f020063
			public const int banking_edt_bck_light = 2130837603;
			
			// aapt resource value: 0x7f020064
			public const int banking_edt_bck_light_disable = 2130837604;
			
			// aapt resource value: 0x7f020065
			public const int banking_expand = 2130837605;
			
			// aapt resource value: 0x7f020066
			public const int banking_master = 2130837606;
			
			// aapt resource value: 0x7f020067
			public const int banking_norton = 2130837607;
			
			// aapt resource value: 0x7f020068
			public const int banking_profile_check = 2130837608;
			
			// aapt resource value: 0x7f020069
			public const int banking_profile_uncheck = 2130837609;
			
			// aapt resource value: 0x7f02006a
			public const int banking_redeem_cancel = 2130837610;
			
			// aapt resource value: 0x7f02006b
			public const int banking_redeem_edit = 2130837611;
			
			// aapt resource value: 0x7f02006c
			public const int banking_rng = 2130837612;
			
			// aapt resource value: 0x7f02006d
			public const int banking_rupay = 2130837613;
			
			// aapt resource value: 0x7f02006e
			public const int banking_small_arrow = 2130837614;
			
			// aapt resource value: 0x7f02006f
			public const int banking_small_arrow_down = 2130837615;
			
			// aapt resource value: 0x7f020070
			public const int banking_spinner = 2130837616;
			
			// aapt resource value: 0x7f020071
			public const int banking_spinner_light = 2130837617;
			
			// aapt resource value: 0x7f020072
			public const int banking_spinner_pressed = 2130837618;
			
			// aapt resource value: 0x7f020073
			public const int banking_tab_default = 2130837619;
			
			// aapt resource value: 0x7f020074
			public const int banking_tab_highlight = 2130837620;
			
			// aapt resource value: 0x7f020075
			public const int banking_verify_edt = 2130837621;
			
			// aapt resource value: 0x7f020076
			public const int banking_visa = 2130837622;
			
			// aapt resource value: 0x7f020077
			public const int bankingbg = 2130837623;
			
			// aapt resource value: 0x7f020078
			public const int bg_selector = 2130837624;
			
			// aapt resource value: 0x7f020079
			public const int blue_gradient = 2130837625;
			
			// aapt resource value: 0x7f02007a
			public const int blue_top_corner = 2130837626;
			
			// aapt resource value: 0x7f02007b
			public const int bonuscode_bg = 2130837627;
			
			// aapt resource value: 0x7f02007c
			public const int bonuscode_deselected = 2130837628;
			
			// aapt resource value: 0x7f02007d
			public const int bonuscode_grren_tick = 2130837629;
			
			// aapt resource value: 0x7f02007e
			public const int bottom_rounded_gray = 2130837630;
			
			// aapt resource value: 0x7f02007f
			public const int bottom_rounded_light_gray = 2130837631;
			
			// aapt resource value: 0x7f020080
			public const int bronze = 2130837632;
			
			// aapt resource value: 0x7f020081
			public const int btn_banking_process = 2130837633;
			
			// aapt resource value: 0x7f020082
			public const int btnbackground = 2130837634;
			
			// aapt resource value: 0x7f020083
			public const int buychipsbutton = 2130837635;
			
			// aapt resource value: 0x7f020084
			public const int buyin_timer_bck = 2130837636;
			
			// aapt resource value: 0x7f020085
			public const int buyinamountbg = 2130837637;
			
			// aapt resource value: 0x7f020086
			public const int buyinform_bg = 2130837638;
			
			// aapt resource value: 0x7f020087
			public const int c1 = 2130837639;
			
			// aapt resource value: 0x7f020088
			public const int c10 = 2130837640;
			
			// aapt resource value: 0x7f020089
			public const int c10_joker = 2130837641;
			
			// aapt resource value: 0x7f02008a
			public const int c1_joker = 2130837642;
			
			// aapt resource value: 0x7f02008b
			public const int c2 = 2130837643;
			
			// aapt resource value: 0x7f02008c
			public const int c2_joker = 2130837644;
			
			// aapt resource value: 0x7f02008d
			public const int c3 = 2130837645;
			
			// aapt resource value: 0x7f02008e
			public const int c3_joker = 2130837646;
			
			// aapt resource value: 0x7f02008f
			public const int c4 = 2130837647;
			
			// aapt resource value: 0x7f020090
			public const int c4_joker = 2130837648;
			
			// aapt resource value: 0x7f020091
			public const int c5 = 2130837649;
			
			// aapt resource value: 0x7f020092
			public const int c5_joker = 2130837650;
			
			// aapt resource value: 0x7f020093
			public const int c6 = 2130837651;
			
			// aapt resource value: 0x7f020094
			public const int c6_joker = 2130837652;
			
			// aapt resource value: 0x7f020095
			public const int c7 = 2130837653;
			
			// aapt resource value: 0x7f020096
			public const int c7_joker = 2130837654;
			
			// aapt resource value: 0x7f020097
			public const int c8 = 2130837655;
			
			// aapt resource value: 0x7f020098
			public const int c8_joker = 2130837656;
			
			// aapt resource value: 0x7f020099
			public const int c9 = 2130837657;
			
			// aapt resource value: 0x7f02009a
			public const int c9_joker = 2130837658;
			
			// aapt resource value: 0x7f02009b
			public const int callus_disable = 2130837659;
			
			// aapt resource value: 0x7f02009c
			public const int callus_enable = 2130837660;
			
			// aapt resource value: 0x7f02009d
			public const int callus_held = 2130837661;
			
			// aapt resource value: 0x7f02009e
			public const int callus_icon = 2130837662;
			
			// aapt resource value: 0x7f02009f
			public const int card_icon = 2130837663;
			
			// aapt resource value: 0x7f0200a0
			public const int cards = 2130837664;
			
			// aapt resource value: 0x7f0200a1
			public const int cashier_setting_bg = 2130837665;
			
			// aapt resource value: 0x7f0200a2
			public const int central_bank = 2130837666;
			
			// aapt resource value: 0x7f0200a3
			public const int chb_banking_check = 2130837667;
			
			// aapt resource value: 0x7f0200a4
			public const int chb_banking_uncheck = 2130837668;
			
			// aapt resource value: 0x7f0200a5
			public const int check_box_disable = 2130837669;
			
			// aapt resource value: 0x7f0200a6
			public const int check_Icon = 2130837670;
			
			// aapt resource value: 0x7f0200a7
			public const int chk_nexthand = 2130837671;
			
			// aapt resource value: 0x7f0200a8
			public const int cj = 2130837672;
			
			// aapt resource value: 0x7f0200a9
			public const int cj_joker = 2130837673;
			
			// aapt resource value: 0x7f0200aa
			public const int ck = 2130837674;
			
			// aapt resource value: 0x7f0200ab
			public const int ck_joker = 2130837675;
			
			// aapt resource value: 0x7f0200ac
			public const int close = 2130837676;
			
			// aapt resource value: 0x7f0200ad
			public const int common_full_open_on_phone = 2130837677;
			
			// aapt resource value: 0x7f0200ae
			public const int common_google_signin_btn_icon_dark = 2130837678;
			
			// aapt resource value: 0x7f0200af
			public const int common_google_signin_btn_icon_dark_focused = 2130837679;
			
			// aapt resource value: 0x7f0200b0
			public const int common_google_signin_btn_icon_dark_normal = 2130837680;
			
			// aapt resource value: 0x7f0200b1
			public const int common_google_signin_btn_icon_dark_normal_background = 2130837681;
			
			// aapt resource value: 0x7f0200b2
			public const int common_google_signin_btn_icon_disabled = 2130837682;
			
			// aapt resource value: 0x7f0200b3
			public const int common_google_signin_btn_icon_light = 2130837683;
			
			// aapt resource value: 0x7f0200b4
			public const int common_google_signin_btn_icon_light_focused = 2130837684;
			
			// aapt resource value: 0x7f0200b5
			public const int common_google_signin_btn_icon_light_normal = 2130837685;
			
			// aapt resource value: 0x7f0200b6
			public const int common_google_signin_btn_icon_light_normal_background = 2130837686;
			
			// aapt resource value: 0x7f0200b7
			public const int common_google_signin_btn_text_dark = 2130837687;
			
			// aapt resource value: 0x7f0200b8
			public const int common_google_signin_btn_text_dark_focused = 2130837688;
			
			// aapt resource value: 0x7f0200b9
			public const int common_google_signin_btn_text_dark_normal = 2130837689;
			
			// aapt resource value: 0x7f0200ba
			public const int common_google_signin_btn_text_dark_normal_background = 2130837690;
			
			// aapt resource value: 0x7f0200bb
			public const int common_google_signin_btn_text_disabled = 2130837691;
			
			// aapt resource value: 0x7f0200bc
			public const int common_google_signin_btn_text_light = 2130837692;
			
			// aapt resource value: 0x7f0200bd
			public const int common_google_signin_btn_text_light_focused = 2130837693;
			
			// aapt resource value: 0x7f0200be
			public const int common_google_signin_btn_text_light_normal = 2130837694;
			
			// aapt resource value: 0x7f0200bf
			public const int common_google_signin_btn_text_light_normal_background = 2130837695;
			
			// aapt resource value: 0x7f0200c0
			public const int congratulations = 2130837696;
			
			// aapt resource value: 0x7f0200c1
			public const int cornered_button_black = 2130837697;
			
			// aapt resource value: 0x7f0200c2
			public const int cornered_button_gray = 2130837698;
			
			// aapt resource value: 0x7f0200c3
			public const int cornered_button_white = 2130837699;
			
			// aapt resource value: 0x7f0200c4
			public const int cornered_button_white_notification = 2130837700;
			
			// aapt resource value: 0x7f0200c5
			public const int cq = 2130837701;
			
			// aapt resource value: 0x7f0200c6
			public const int cq_joker = 2130837702;
			
			// aapt resource value: 0x7f0200c7
			public const int Cross = 2130837703;
			
			// aapt resource value: 0x7f0200c8
			public const int cross_icon_wrong_declare = 2130837704;
			
			// aapt resource value: 0x7f0200c9
			public const int current_ranking_without_border = 2130837705;
			
			// aapt resource value: 0x7f0200ca
			public const int custom_banking = 2130837706;
			
			// aapt resource value: 0x7f0200cb
			public const int custom_banking_cursor = 2130837707;
			
			// aapt resource value: 0x7f0200cc
			public const int custom_banking_cursor_gray = 2130837708;
			
			// aapt resource value: 0x7f0200cd
			public const int custom_banking_square = 2130837709;
			
			// aapt resource value: 0x7f0200ce
			public const int custom_cursor = 2130837710;
			
			// aapt resource value: 0x7f0200cf
			public const int d1 = 2130837711;
			
			// aapt resource value: 0x7f0200d0
			public const int d10 = 2130837712;
			
			// aapt resource value: 0x7f0200d1
			public const int d10__joker = 2130837713;
			
			// aapt resource value: 0x7f0200d2
			public const int d10_joker = 2130837714;
			
			// aapt resource value: 0x7f0200d3
			public const int d1_joker = 2130837715;
			
			// aapt resource value: 0x7f0200d4
			public const int d2 = 2130837716;
			
			// aapt resource value: 0x7f0200d5
			public const int d2_joker = 2130837717;
			
			// aapt resource value: 0x7f0200d6
			public const int d3 = 2130837718;
			
			// aapt resource value: 0x7f0200d7
			public const int d3_joker = 2130837719;
			
			// aapt resource value: 0x7f0200d8
			public const int d4 = 2130837720;
			
			// aapt resource value: 0x7f0200d9
			public const int d4_joker = 2130837721;
			
			// aapt resource value: 0x7f0200da
			public const int d5 = 2130837722;
			
			// aapt resource value: 0x7f0200db
			public const int d5_joker = 2130837723;
			
			// aapt resource value: 0x7f0200dc
			public const int d6 = 2130837724;
			
			// aapt resource value: 0x7f0200dd
			public const int d6_joker = 2130837725;
			
			// aapt resource value: 0x7f0200de
			public const int d7 = 2130837726;
			
			// aapt resource value: 0x7f0200df
			public const int d7_joker = 2130837727;
			
			// aapt resource value: 0x7f0200e0
			public const int d8 = 2130837728;
			
			// aapt resource value: 0x7f0200e1
			public const int d8_joker = 2130837729;
			
			// aapt resource value: 0x7f0200e2
			public const int d9 = 2130837730;
			
			// aapt resource value: 0x7f0200e3
			public const int d9_joker = 2130837731;
			
			// aapt resource value: 0x7f0200e4
			public const int daimond = 2130837732;
			
			// aapt resource value: 0x7f0200e5
			public const int dark_grey_border = 2130837733;
			
			// aapt resource value: 0x7f0200e6
			public const int dc_club = 2130837734;
			
			// aapt resource value: 0x7f0200e7
			public const int dc_diamond = 2130837735;
			
			// aapt resource value: 0x7f0200e8
			public const int dc_heart = 2130837736;
			
			// aapt resource value: 0x7f0200e9
			public const int dc_spade = 2130837737;
			
			// aapt resource value: 0x7f0200ea
			public const int deckcard = 2130837738;
			
			// aapt resource value: 0x7f0200eb
			public const int detect_location_bg = 2130837739;
			
			// aapt resource value: 0x7f0200ec
			public const int detect_location_logo = 2130837740;
			
			// aapt resource value: 0x7f0200ed
			public const int dialog_disclosure = 2130837741;
			
			// aapt resource value: 0x7f0200ee
			public const int dialog_expander_ic_minimized = 2130837742;
			
			// aapt resource value: 0x7f0200ef
			public const int dialog_icon = 2130837743;
			
			// aapt resource value: 0x7f0200f0
			public const int dialog_spinner_default_holo_dark = 2130837744;
			
			// aapt resource value: 0x7f0200f1
			public const int dialog_spinner_default_holo_light = 2130837745;
			
			// aapt resource value: 0x7f0200f2
			public const int disabledtextbg = 2130837746;
			
			// aapt resource value: 0x7f0200f3
			public const int discard_btn_bg = 2130837747;
			
			// aapt resource value: 0x7f0200f4
			public const int dj = 2130837748;
			
			// aapt resource value: 0x7f0200f5
			public const int dj_joker = 2130837749;
			
			// aapt resource value: 0x7f0200f6
			public const int dk = 2130837750;
			
			// aapt resource value: 0x7f0200f7
			public const int dk_joker = 2130837751;
			
			// aapt resource value: 0x7f0200f8
			public const int dq = 2130837752;
			
			// aapt resource value: 0x7f0200f9
			public const int dq_joker = 2130837753;
			
			// aapt resource value: 0x7f0200fa
			public const int edit_white_bg = 2130837754;
			
			// aapt resource value: 0x7f0200fb
			public const int edittextbg = 2130837755;
			
			// aapt resource value: 0x7f0200fc
			public const int email_mobile_already_exist_bg = 2130837756;
			
			// aapt resource value: 0x7f0200fd
			public const int emailus_icon = 2130837757;
			
			// aapt resource value: 0x7f0200fe
			public const int Enable = 2130837758;
			
			// aapt resource value: 0x7f0200ff
			public const int Enable_mdpi = 2130837759;
			
			// aapt resource value: 0x7f020100
			public const int Enable_xhdpi = 2130837760;
			
			// aapt resource value: 0x7f020101
			public const int exit_icon = 2130837761;
			
			// aapt resource value: 0x7f020102
			public const int exit_icon_disable = 2130837762;
			
			// aapt resource value: 0x7f020103
			public const int extra_chip_bg = 2130837763;
			
			// aapt resource value: 0x7f020104
			public const int extra_chip_icon = 2130837764;
			
			// aapt resource value: 0x7f020105
			public const int fifty_chips_icon = 2130837765;
			
			// aapt resource value: 0x7f020106
			public const int filter_apply = 2130837766;
			
			// aapt resource value: 0x7f020107
			public const int filter_checkbox_checked = 2130837767;
			
			// aapt resource value: 0x7f020108
			public const int filter_checkbox_unchecked = 2130837768;
			
			// aapt resource value: 0x7f020109
			public const int filter_close = 2130837769;
			
			// aapt resource value: 0x7f02010a
			public const int filter_header_icon = 2130837770;
			
			// aapt resource value: 0x7f02010b
			public const int finalshowpointheaderbg = 2130837771;
			
			// aapt resource value: 0x7f02010c
			public const int five_chips_icon = 2130837772;
			
			// aapt resource value: 0x7f02010d
			public const int folded_backcard = 2130837773;
			
			// aapt resource value: 0x7f02010e
			public const int footer_bg = 2130837774;
			
			// aapt resource value: 0x7f02010f
			public const int footer_btn = 2130837775;
			
			// aapt resource value: 0x7f020110
			public const int footer_icon_mastercard = 2130837776;
			
			// aapt resource value: 0x7f020111
			public const int footer_icon_nortan = 2130837777;
			
			// aapt resource value: 0x7f020112
			public const int footer_icon_paytm = 2130837778;
			
			// aapt resource value: 0x7f020113
			public const int footer_icon_visa = 2130837779;
			
			// aapt resource value: 0x7f020114
			public const int footer_selected = 2130837780;
			
			// aapt resource value: 0x7f020115
			public const int footer_sep = 2130837781;
			
			// aapt resource value: 0x7f020116
			public const int forgot_pass_btn_cancel = 2130837782;
			
			// aapt resource value: 0x7f020117
			public const int forgot_pass_btn_ok = 2130837783;
			
			// aapt resource value: 0x7f020118
			public const int freeroll_icon = 2130837784;
			
			// aapt resource value: 0x7f020119
			public const int freerollchip_icon = 2130837785;
			
			// aapt resource value: 0x7f02011a
			public const int game_area_bg = 2130837786;
			
			// aapt resource value: 0x7f02011b
			public const int gameinfo_icon = 2130837787;
			
			// aapt resource value: 0x7f02011c
			public const int gameroom_list_icon = 2130837788;
			
			// aapt resource value: 0x7f02011d
			public const int gameroom_list_icon_without_border = 2130837789;
			
			// aapt resource value: 0x7f02011e
			public const int gametype_header_bg = 2130837790;
			
			// aapt resource value: 0x7f02011f
			public const int gametype_selected_bg = 2130837791;
			
			// aapt resource value: 0x7f020120
			public const int gift_green_bg = 2130837792;
			
			// aapt resource value: 0x7f020121
			public const int gift_icon = 2130837793;
			
			// aapt resource value: 0x7f020122
			public const int glow = 2130837794;
			
			// aapt resource value: 0x7f020123
			public const int glow_green = 2130837795;
			
			// aapt resource value: 0x7f020124
			public const int gold = 2130837796;
			
			// aapt resource value: 0x7f020125
			public const int googleg_disabled_color_18 = 2130837797;
			
			// aapt resource value: 0x7f020126
			public const int googleg_standard_color_18 = 2130837798;
			
			// aapt resource value: 0x7f020127
			public const int gradient = 2130837799;
			
			// aapt resource value: 0x7f020128
			public const int green_gradient = 2130837800;
			
			// aapt resource value: 0x7f020129
			public const int h1 = 2130837801;
			
			// aapt resource value: 0x7f02012a
			public const int h10 = 2130837802;
			
			// aapt resource value: 0x7f02012b
			public const int h10_joker = 2130837803;
			
			// aapt resource value: 0x7f02012c
			public const int h1_joker = 2130837804;
			
			// aapt resource value: 0x7f02012d
			public const int h2 = 2130837805;
			
			// aapt resource value: 0x7f02012e
			public const int h2_joker = 2130837806;
			
			// aapt resource value: 0x7f02012f
			public const int h3 = 2130837807;
			
			// aapt resource value: 0x7f020130
			public const int h3_joker = 2130837808;
			
			// aapt resource value: 0x7f020131
			public const int h4 = 2130837809;
			
			// aapt resource value: 0x7f020132
			public const int h4_joker = 2130837810;
			
			// aapt resource value: 0x7f020133
			public const int h5 = 2130837811;
			
			// aapt resource value: 0x7f020134
			public const int h5_joker = 2130837812;
			
			// aapt resource value: 0x7f020135
			public const int h6 = 2130837813;
			
			// aapt resource value: 0x7f020136
			public const int h6_joker = 2130837814;
			
			// aapt resource value: 0x7f020137
			public const int h7 = 2130837815;
			
			// aapt resource value: 0x7f020138
			public const int h7_joker = 2130837816;
			
			// aapt resource value: 0x7f020139
			public const int h8 = 2130837817;
			
			// aapt resource value: 0x7f02013a
			public const int h8_joker = 2130837818;
			
			// aapt resource value: 0x7f02013b
			public const int h9 = 2130837819;
			
			// aapt resource value: 0x7f02013c
			public const int h9_joker = 2130837820;
			
			// aapt resource value: 0x7f02013d
			public const int hdfc_bank = 2130837821;
			
			// aapt resource value: 0x7f02013e
			public const int header_back_arrow = 2130837822;
			
			// aapt resource value: 0x7f02013f
			public const int header_bg = 2130837823;
			
			// aapt resource value: 0x7f020140
			public const int header_btn = 2130837824;
			
			// aapt resource value: 0x7f020141
			public const int header_disable = 2130837825;
			
			// aapt resource value: 0x7f020142
			public const int Held = 2130837826;
			
			// aapt resource value: 0x7f020143
			public const int Held_mdpi = 2130837827;
			
			// aapt resource value: 0x7f020144
			public const int Held_xhdpi = 2130837828;
			
			// aapt resource value: 0x7f020145
			public const int hj = 2130837829;
			
			// aapt resource value: 0x7f020146
			public const int hj_joker = 2130837830;
			
			// aapt resource value: 0x7f020147
			public const int hk = 2130837831;
			
			// aapt resource value: 0x7f020148
			public const int hk_joker = 2130837832;
			
			// aapt resource value: 0x7f020149
			public const int hockeyapp_btn_background = 2130837833;
			
			// aapt resource value: 0x7f02014a
			public const int horizontalline = 2130837834;
			
			// aapt resource value: 0x7f02014b
			public const int hq = 2130837835;
			
			// aapt resource value: 0x7f02014c
			public const int hq_joker = 2130837836;
			
			// aapt resource value: 0x7f02014d
			public const int ic_checkmark = 2130837837;
			
			// aapt resource value: 0x7f02014e
			public const int ic_clear_black = 2130837838;
			
			// aapt resource value: 0x7f02014f
			public const int ic_lite = 2130837839;
			
			// aapt resource value: 0x7f020150
			public const int ic_lite_background = 2130837840;
			
			// aapt resource value: 0x7f020151
			public const int ic_lite_foreground = 2130837841;
			
			// aapt resource value: 0x7f020152
			public const int ic_lite_notification = 2130837842;
			
			// aapt resource value: 0x7f020153
			public const int ic_lite_round = 2130837843;
			
			// aapt resource value: 0x7f020154
			public const int icici_bank = 2130837844;
			
			// aapt resource value: 0x7f020155
			public const int idbi_bank = 2130837845;
			
			// aapt resource value: 0x7f020156
			public const int invalid_name = 2130837846;
			
			// aapt resource value: 0x7f020157
			public const int join_similar_bg = 2130837847;
			
			// aapt resource value: 0x7f020158
			public const int kotak_bank = 2130837848;
			
			// aapt resource value: 0x7f020159
			public const int left_arrow = 2130837849;
			
			// aapt resource value: 0x7f02015a
			public const int level_info_icon = 2130837850;
			
			// aapt resource value: 0x7f02015b
			public const int level_info_icon_without_border = 2130837851;
			
			// aapt resource value: 0x7f02015c
			public const int listviewborder = 2130837852;
			
			// aapt resource value: 0x7f02015d
			public const int lobby_filter_icon = 2130837853;
			
			// aapt resource value: 0x7f02015e
			public const int lobby_footer_bg = 2130837854;
			
			// aapt resource value: 0x7f02015f
			public const int lobby_footer_button = 2130837855;
			
			// aapt resource value: 0x7f020160
			public const int lobby_left_navigation_icon = 2130837856;
			
			// aapt resource value: 0x7f020161
			public const int lobby_menu_bg = 2130837857;
			
			// aapt resource value: 0x7f020162
			public const int lobby_navigation_icon = 2130837858;
			
			// aapt resource value: 0x7f020163
			public const int lobby_right_navigation_icon = 2130837859;
			
			// aapt resource value: 0x7f020164
			public const int lobby_sort_checked = 2130837860;
			
			// aapt resource value: 0x7f020165
			public const int lobby_sort_unchecked = 2130837861;
			
			// aapt resource value: 0x7f020166
			public const int lobby_toolbar_back = 2130837862;
			
			// aapt resource value: 0x7f020167
			public const int location_close = 2130837863;
			
			// aapt resource value: 0x7f020168
			public const int login_btn_ng = 2130837864;
			
			// aapt resource value: 0x7f020169
			public const int login_footer_bg = 2130837865;
			
			// aapt resource value: 0x7f02016a
			public const int login_legal_icon = 2130837866;
			
			// aapt resource value: 0x7f02016b
			public const int login_screen_bg = 2130837867;
			
			// aapt resource value: 0x7f02016c
			public const int login_signup_backbg = 2130837868;
			
			// aapt resource value: 0x7f02016d
			public const int login_signup_bg = 2130837869;
			
			// aapt resource value: 0x7f02016e
			public const int loyality_diamond_btn = 2130837870;
			
			// aapt resource value: 0x7f02016f
			public const int loyalty_point_bronze = 2130837871;
			
			// aapt resource value: 0x7f020170
			public const int loyalty_point_diamond = 2130837872;
			
			// aapt resource value: 0x7f020171
			public const int loyalty_point_gold = 2130837873;
			
			// aapt resource value: 0x7f020172
			public const int loyalty_point_king = 2130837874;
			
			// aapt resource value: 0x7f020173
			public const int loyalty_point_platinum = 2130837875;
			
			// aapt resource value: 0x7f020174
			public const int loyalty_point_silver = 2130837876;
			
			// aapt resource value: 0x7f020175
			public const int mastercard = 2130837877;
			
			// aapt resource value: 0x7f020176
			public const int melding_card_bg = 2130837878;
			
			// aapt resource value: 0x7f020177
			public const int melding_timer_bg = 2130837879;
			
			// aapt resource value: 0x7f020178
			public const int melding_timer_bg_patch = 2130837880;
			
			// aapt resource value: 0x7f020179
			public const int menu_bg_bottom = 2130837881;
			
			// aapt resource value: 0x7f02017a
			public const int menu_bg_top = 2130837882;
			
			// aapt resource value: 0x7f02017b
			public const int menu_btn_bg = 2130837883;
			
			// aapt resource value: 0x7f02017c
			public const int menu_icon = 2130837884;
			
			// aapt resource value: 0x7f02017d
			public const int menu_level_info_icon = 2130837885;
			
			// aapt resource value: 0x7f02017e
			public const int menu_selected_bg = 2130837886;
			
			// aapt resource value: 0x7f02017f
			public const int middlebackcard = 2130837887;
			
			// aapt resource value: 0x7f020180
			public const int most_popular = 2130837888;
			
			// aapt resource value: 0x7f020181
			public const int most_popular_tag = 2130837889;
			
			// aapt resource value: 0x7f020182
			public const int mtt_cancel_btn = 2130837890;
			
			// aapt resource value: 0x7f020183
			public const int mtt_join_btn = 2130837891;
			
			// aapt resource value: 0x7f020184
			public const int mtt_lobby_btn_status = 2130837892;
			
			// aapt resource value: 0x7f020185
			public const int mtt_lobby_header_bg = 2130837893;
			
			// aapt resource value: 0x7f020186
			public const int mtt_register_disable = 2130837894;
			
			// aapt resource value: 0x7f020187
			public const int navigation_cashier_settings = 2130837895;
			
			// aapt resource value: 0x7f020188
			public const int net_banking_citi = 2130837896;
			
			// aapt resource value: 0x7f020189
			public const int net_banking_hdfc = 2130837897;
			
			// aapt resource value: 0x7f02018a
			public const int net_banking_icici = 2130837898;
			
			// aapt resource value: 0x7f02018b
			public const int net_banking_icon = 2130837899;
			
			// aapt resource value: 0x7f02018c
			public const int net_banking_kotak = 2130837900;
			
			// aapt resource value: 0x7f02018d
			public const int new_hand_checked = 2130837901;
			
			// aapt resource value: 0x7f02018e
			public const int newbanner = 2130837902;
			
			// aapt resource value: 0x7f02018f
			public const int NoImageFound = 2130837903;
			
			// aapt resource value: 0x7f020190
			public const int notif_lite_large = 2130837904;
			
			// aapt resource value: 0x7f020191
			public const int notif_lite_small = 2130837905;
			
			// aapt resource value: 0x7f020192
			public const int notif_lite_small_grey = 2130837906;
			
			// aapt resource value: 0x7f020193
			public const int notification_action_background = 2130837907;
			
			// aapt resource value: 0x7f020194
			public const int notification_bg = 2130837908;
			
			// aapt resource value: 0x7f020195
			public const int notification_bg_low = 2130837909;
			
			// aapt resource value: 0x7f020196
			public const int notification_bg_low_normal = 2130837910;
			
			// aapt resource value: 0x7f020197
			public const int notification_bg_low_pressed = 2130837911;
			
			// aapt resource value: 0x7f020198
			public const int notification_bg_normal = 2130837912;
			
			// aapt resource value: 0x7f020199
			public const int notification_bg_normal_pressed = 2130837913;
			
			// aapt resource value: 0x7f02019a
			public const int notification_icon_background = 2130837914;
			
			// aapt resource value: 0x7f020257
			public const int notification_template_icon_bg = 2130838103;
			
			// aapt resource value: 0x7f020258
			public const int notification_template_icon_low_bg = 2130838104;
			
			// aapt resource value: 0x7f02019b
			public const int notification_tile_bg = 2130837915;
			
			// aapt resource value: 0x7f02019c
			public const int notify_panel_notification_icon_bg = 2130837916;
			
			// aapt resource value: 0x7f02019d
			public const int offer_bg = 2130837917;
			
			// aapt resource value: 0x7f02019e
			public const int oh_snap = 2130837918;
			
			// aapt resource value: 0x7f02019f
			public const int ok_cancel_btn_bg = 2130837919;
			
			// aapt resource value: 0x7f0201a0
			public const int one_chips_icon = 2130837920;
			
			// aapt resource value: 0x7f0201a1
			public const int open_table_bg = 2130837921;
			
			// aapt resource value: 0x7f0201a2
			public const int openrooms_disabled_bg = 2130837922;
			
			// aapt resource value: 0x7f0201a3
			public const int openroomsarrow = 2130837923;
			
			// aapt resource value: 0x7f0201a4
			public const int openroomsbg = 2130837924;
			
			// aapt resource value: 0x7f0201a5
			public const int others_ended_btn = 2130837925;
			
			// aapt resource value: 0x7f0201a6
			public const int others_join_btn = 2130837926;
			
			// aapt resource value: 0x7f0201a7
			public const int others_late_btn = 2130837927;
			
			// aapt resource value: 0x7f0201a8
			public const int others_running_btn = 2130837928;
			
			// aapt resource value: 0x7f0201a9
			public const int others_search_bg = 2130837929;
			
			// aapt resource value: 0x7f0201aa
			public const int others_search_btn = 2130837930;
			
			// aapt resource value: 0x7f0201ab
			public const int otp_resend_btn = 2130837931;
			
			// aapt resource value: 0x7f0201ac
			public const int otptimer_bg = 2130837932;
			
			// aapt resource value: 0x7f0201ad
			public const int pay_alert = 2130837933;
			
			// aapt resource value: 0x7f0201ae
			public const int pay_circle_gray = 2130837934;
			
			// aapt resource value: 0x7f0201af
			public const int pay_circle_green = 2130837935;
			
			// aapt resource value: 0x7f0201b0
			public const int pay_continue = 2130837936;
			
			// aapt resource value: 0x7f0201b1
			public const int pay_credit_card = 2130837937;
			
			// aapt resource value: 0x7f0201b2
			public const int pay_five = 2130837938;
			
			// aapt resource value: 0x7f0201b3
			public const int pay_five_disabled = 2130837939;
			
			// aapt resource value: 0x7f0201b4
			public const int pay_four = 2130837940;
			
			// aapt resource value: 0x7f0201b5
			public const int pay_four_disabled = 2130837941;
			
			// aapt resource value: 0x7f0201b6
			public const int pay_gray_back = 2130837942;
			
			// aapt resource value: 0x7f0201b7
			public const int pay_one = 2130837943;
			
			// aapt resource value: 0x7f0201b8
			public const int pay_one_disabled = 2130837944;
			
			// aapt resource value: 0x7f0201b9
			public const int pay_other_button = 2130837945;
			
			// aapt resource value: 0x7f0201ba
			public const int pay_three = 2130837946;
			
			// aapt resource value: 0x7f0201bb
			public const int pay_three_disabled = 2130837947;
			
			// aapt resource value: 0x7f0201bc
			public const int pay_two = 2130837948;
			
			// aapt resource value: 0x7f0201bd
			public const int pay_two_disabled = 2130837949;
			
			// aapt resource value: 0x7f0201be
			public const int pay_yellow_back = 2130837950;
			
			// aapt resource value: 0x7f0201bf
			public const int peper_joker = 2130837951;
			
			// aapt resource value: 0x7f0201c0
			public const int phone_icon = 2130837952;
			
			// aapt resource value: 0x7f0201c1
			public const int platinum = 2130837953;
			
			// aapt resource value: 0x7f0201c2
			public const int play_again_btn_bg_big = 2130837954;
			
			// aapt resource value: 0x7f0201c3
			public const int play_again_btn_bg_small = 2130837955;
			
			// aapt resource value: 0x7f0201c4
			public const int play_again_cross = 2130837956;
			
			// aapt resource value: 0x7f0201c5
			public const int play_again_player_icon = 2130837957;
			
			// aapt resource value: 0x7f0201c6
			public const int play_again_progress_bar = 2130837958;
			
			// aapt resource value: 0x7f0201c7
			public const int play_again_timer_icon = 2130837959;
			
			// aapt resource value: 0x7f0201c8
			public const int play_again_winner = 2130837960;
			
			// aapt resource value: 0x7f0201c9
			public const int play_again_winner_congrats = 2130837961;
			
			// aapt resource value: 0x7f0201ca
			public const int play_again_winner_me = 2130837962;
			
			// aapt resource value: 0x7f0201cb
			public const int point_threshhold_icon = 2130837963;
			
			// aapt resource value: 0x7f0201cc
			public const int point_threshhold_without_border = 2130837964;
			
			// aapt resource value: 0x7f0201cd
			public const int points_info_icon = 2130837965;
			
			// aapt resource value: 0x7f0201ce
			public const int popup_bck = 2130837966;
			
			// aapt resource value: 0x7f0201cf
			public const int prize_structure_without_border = 2130837967;
			
			// aapt resource value: 0x7f0201d0
			public const int prize_structureicon = 2130837968;
			
			// aapt resource value: 0x7f0201d1
			public const int prize_strucureicon_without_border = 2130837969;
			
			// aapt resource value: 0x7f0201d2
			public const int prizestrucure_icon = 2130837970;
			
			// aapt resource value: 0x7f0201d3
			public const int progressbar_style = 2130837971;
			
			// aapt resource value: 0x7f0201d4
			public const int promo_applied = 2130837972;
			
			// aapt resource value: 0x7f0201d5
			public const int promo_applied_bg = 2130837973;
			
			// aapt resource value: 0x7f0201d6
			public const int promo_applied_tick = 2130837974;
			
			// aapt resource value: 0x7f0201d7
			public const int promo_chip = 2130837975;
			
			// aapt resource value: 0x7f0201d8
			public const int promo_cross = 2130837976;
			
			// aapt resource value: 0x7f0201d9
			public const int pw_notification = 2130837977;
			
			// aapt resource value: 0x7f0201da
			public const int pw_notification1 = 2130837978;
			
			// aapt resource value: 0x7f0201db
			public const int question_icon = 2130837979;
			
			// aapt resource value: 0x7f0201dc
			public const int radio = 2130837980;
			
			// aapt resource value: 0x7f0201dd
			public const int radio_active = 2130837981;
			
			// aapt resource value: 0x7f0201de
			public const int ragistration_icon_without_border = 2130837982;
			
			// aapt resource value: 0x7f0201df
			public const int ranking_icon = 2130837983;
			
			// aapt resource value: 0x7f0201e0
			public const int real_list_icon = 2130837984;
			
			// aapt resource value: 0x7f0201e1
			public const int rectangle_red = 2130837985;
			
			// aapt resource value: 0x7f0201e2
			public const int registration_lobby_info_icon = 2130837986;
			
			// aapt resource value: 0x7f0201e3
			public const int rematch_bg = 2130837987;
			
			// aapt resource value: 0x7f0201e4
			public const int renentry_timer_bg = 2130837988;
			
			// aapt resource value: 0x7f0201e5
			public const int restriction_Icon = 2130837989;
			
			// aapt resource value: 0x7f0201e6
			public const int right_arrow = 2130837990;
			
			// aapt resource value: 0x7f0201e7
			public const int right_arrow_small = 2130837991;
			
			// aapt resource value: 0x7f0201e8
			public const int right_icon_wrong_declare = 2130837992;
			
			// aapt resource value: 0x7f0201e9
			public const int roomcountbg = 2130837993;
			
			// aapt resource value: 0x7f0201ea
			public const int rounded_blue_border = 2130837994;
			
			// aapt resource value: 0x7f0201eb
			public const int rounded_check_checked = 2130837995;
			
			// aapt resource value: 0x7f0201ec
			public const int rounded_red_bg = 2130837996;
			
			// aapt resource value: 0x7f0201ed
			public const int royal = 2130837997;
			
			// aapt resource value: 0x7f0201ee
			public const int rules_icon = 2130837998;
			
			// aapt resource value: 0x7f0201ef
			public const int rules_icon_without_border = 2130837999;
			
			// aapt resource value: 0x7f0201f0
			public const int rummy_logo = 2130838000;
			
			// aapt resource value: 0x7f0201f1
			public const int s1 = 2130838001;
			
			// aapt resource value: 0x7f0201f2
			public const int s10 = 2130838002;
			
			// aapt resource value: 0x7f0201f3
			public const int s10_joker = 2130838003;
			
			// aapt resource value: 0x7f0201f4
			public const int s1_joker = 2130838004;
			
			// aapt resource value: 0x7f0201f5
			public const int s2 = 2130838005;
			
			// aapt resource value: 0x7f0201f6
			public const int s2_joker = 2130838006;
			
			// aapt resource value: 0x7f0201f7
			public const int s3 = 2130838007;
			
			// aapt resource value: 0x7f0201f8
			public const int s3_joker = 2130838008;
			
			// aapt resource value: 0x7f0201f9
			public const int s4 = 2130838009;
			
			// aapt resource value: 0x7f0201fa
			public const int s4_joker = 2130838010;
			
			// aapt resource value: 0x7f0201fb
			public const int s5 = 2130838011;
			
			// aapt resource value: 0x7f0201fc
			public const int s5_joker = 2130838012;
			
			// aapt resource value: 0x7f0201fd
			public const int s6 = 2130838013;
			
			// aapt resource value: 0x7f0201fe
			public const int s6_joker = 2130838014;
			
			// aapt resource value: 0x7f0201ff
			public const int s7 = 2130838015;
			
			// aapt resource value: 0x7f020200
			public const int s7_joker = 2130838016;
			
			// aapt resource value: 0x7f020201
			public const int s8 = 2130838017;
			
			// aapt resource value: 0x7f020202
			public const int s8_joker = 2130838018;
			
			// aapt resource value: 0x7f020203
			public const int s9 = 2130838019;
			
			// aapt resource value: 0x7f020204
			public const int s9_joker = 2130838020;
			
			// aapt resource value: 0x7f020205
			public const int seat_bg = 2130838021;
			
			// aapt resource value: 0x7f020206
			public const int seat_timer_bg = 2130838022;
			
			// aapt resource value: 0x7f020207
			public const int seat_turn_bg = 2130838023;
			
			// aapt resource value: 0x7f020208
			public const int settings_icon = 2130838024;
			
			// aapt resource value: 0x7f020209
			public const int showpoints_header_bg = 2130838025;
			
			// aapt resource value: 0x7f02020a
			public const int side_pop_bg = 2130838026;
			
			// aapt resource value: 0x7f02020b
			public const int sidepopupheaderbg = 2130838027;
			
			// aapt resource value: 0x7f02020c
			public const int silver = 2130838028;
			
			// aapt resource value: 0x7f02020d
			public const int sit_here_bg = 2130838029;
			
			// aapt resource value: 0x7f02020e
			public const int sj = 2130838030;
			
			// aapt resource value: 0x7f02020f
			public const int sj_joker = 2130838031;
			
			// aapt resource value: 0x7f020210
			public const int sk = 2130838032;
			
			// aapt resource value: 0x7f020211
			public const int sk_joker = 2130838033;
			
			// aapt resource value: 0x7f020212
			public const int slide_bg = 2130838034;
			
			// aapt resource value: 0x7f020213
			public const int slide_btn = 2130838035;
			
			// aapt resource value: 0x7f020214
			public const int slide_btn_clicked = 2130838036;
			
			// aapt resource value: 0x7f020215
			public const int slider_bar = 2130838037;
			
			// aapt resource value: 0x7f020216
			public const int slider_open_bt = 2130838038;
			
			// aapt resource value: 0x7f020217
			public const int slider_progress = 2130838039;
			
			// aapt resource value: 0x7f020218
			public const int slider_thumb = 2130838040;
			
			// aapt resource value: 0x7f020219
			public const int splash = 2130838041;
			
			// aapt resource value: 0x7f02021a
			public const int splashnew = 2130838042;
			
			// aapt resource value: 0x7f02021b
			public const int split_transparentbg = 2130838043;
			
			// aapt resource value: 0x7f02021c
			public const int sq = 2130838044;
			
			// aapt resource value: 0x7f02021d
			public const int sq_joker = 2130838045;
			
			// aapt resource value: 0x7f02021e
			public const int table_bg = 2130838046;
			
			// aapt resource value: 0x7f02021f
			public const int terms_radio_unchekd = 2130838047;
			
			// aapt resource value: 0x7f020220
			public const int textverified = 2130838048;
			
			// aapt resource value: 0x7f020221
			public const int thousand_chip_icon = 2130838049;
			
			// aapt resource value: 0x7f020222
			public const int timebank_timer_bg = 2130838050;
			
			// aapt resource value: 0x7f020223
			public const int timerThemeGreenf = 2130838051;
			
			// aapt resource value: 0x7f020224
			public const int timerThemered = 2130838052;
			
			// aapt resource value: 0x7f020225
			public const int timerThemeredf = 2130838053;
			
			// aapt resource value: 0x7f020226
			public const int toggle = 2130838054;
			
			// aapt resource value: 0x7f020227
			public const int toggle_checked = 2130838055;
			
			// aapt resource value: 0x7f020228
			public const int toggle_unchecked = 2130838056;
			
			// aapt resource value: 0x7f020229
			public const int toolbar_bg = 2130838057;
			
			// aapt resource value: 0x7f02022a
			public const int toolbar_plus_btn = 2130838058;
			
			// aapt resource value: 0x7f02022b
			public const int tooltip_frame_dark = 2130838059;
			
			// aapt resource value: 0x7f02022c
			public const int tooltip_frame_light = 2130838060;
			
			// aapt resource value: 0x7f02022d
			public const int top_up_faded = 2130838061;
			
			// aapt resource value: 0x7f02022e
			public const int topup_icon = 2130838062;
			
			// aapt resource value: 0x7f02022f
			public const int tournament_banner = 2130838063;
			
			// aapt resource value: 0x7f020230
			public const int tournament_challenge_bg = 2130838064;
			
			// aapt resource value: 0x7f020231
			public const int tournament_money_icon = 2130838065;
			
			// aapt resource value: 0x7f020232
			public const int tournament_play_btn = 2130838066;
			
			// aapt resource value: 0x7f020233
			public const int tournament_register_now_btn = 2130838067;
			
			// aapt resource value: 0x7f020234
			public const int tournament_slider = 2130838068;
			
			// aapt resource value: 0x7f020235
			public const int tournament_wait_btn = 2130838069;
			
			// aapt resource value: 0x7f020236
			public const int tournament_withdraw_btn = 2130838070;
			
			// aapt resource value: 0x7f020237
			public const int tourney_ended_icon = 2130838071;
			
			// aapt resource value: 0x7f020238
			public const int Tourney_Everyone = 2130838072;
			
			// aapt resource value: 0x7f020239
			public const int tourney_header_selected_bg = 2130838073;
			
			// aapt resource value: 0x7f02023a
			public const int tourney_level_bg = 2130838074;
			
			// aapt resource value: 0x7f02023b
			public const int tourney_list_icon = 2130838075;
			
			// aapt resource value: 0x7f02023c
			public const int tourney_lobby_bg = 2130838076;
			
			// aapt resource value: 0x7f02023d
			public const int tourney_moreinfo = 2130838077;
			
			// aapt resource value: 0x7f02023e
			public const int tourney_running_icon = 2130838078;
			
			// aapt resource value: 0x7f02023f
			public const int tourney_status_icon = 2130838079;
			
			// aapt resource value: 0x7f020240
			public const int tourney_users = 2130838080;
			
			// aapt resource value: 0x7f020241
			public const int transaction_bg = 2130838081;
			
			// aapt resource value: 0x7f020242
			public const int transparent_image = 2130838082;
			
			// aapt resource value: 0x7f020243
			public const int trophy_icon = 2130838083;
			
			// aapt resource value: 0x7f020244
			public const int two_chips_icon = 2130838084;
			
			// aapt resource value: 0x7f020245
			public const int txt_bck = 2130838085;
			
			// aapt resource value: 0x7f020246
			public const int txtlogin_bg = 2130838086;
			
			// aapt resource value: 0x7f020247
			public const int unglow = 2130838087;
			
			// aapt resource value: 0x7f020248
			public const int upi_bg = 2130838088;
			
			// aapt resource value: 0x7f020249
			public const int upi_icon = 2130838089;
			
			// aapt resource value: 0x7f02024a
			public const int validationrules = 2130838090;
			
			// aapt resource value: 0x7f02024b
			public const int verification_bg = 2130838091;
			
			// aapt resource value: 0x7f02024c
			public const int verifybg = 2130838092;
			
			// aapt resource value: 0x7f02024d
			public const int verticalline = 2130838093;
			
			// aapt resource value: 0x7f02024e
			public const int visa = 2130838094;
			
			// aapt resource value: 0x7f02024f
			public const int wallet_freecharge = 2130838095;
			
			// aapt resource value: 0x7f020250
			public const int wallet_icon = 2130838096;
			
			// aapt resource value: 0x7f020251
			public const int wallet_ola = 2130838097;
			
			// aapt resource value: 0x7f020252
			public const int wallet_pay_you = 2130838098;
			
			// aapt resource value: 0x7f020253
			public const int wallet_paytm = 2130838099;
			
			// aapt resource value: 0x7f020254
			public const int whatsnewimage = 2130838100;
			
			// aapt resource value: 0x7f020255
			public const int yellow_gradient = 2130838101;
			
			// aapt resource value: 0x7f020256
			public const int yellow_rectangle = 2130838102;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
	}
}
#pragma warning restore 1591
