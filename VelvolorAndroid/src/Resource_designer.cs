#pragma warning disable 1591

namespace Velvolor.Android
{
	public partial class Resource
	{
		public partial class Id
		{
			
			/// <summary>
			/// Id declares no constants, so this static constructor and the private constructor
			/// below are its only members. The runtime runs a static constructor at most once per
			/// type, before the first instance is made or the first non-const static member is
			/// used.
			/// </summary>
			static Id()
			{
				// The global:: prefix is required here. Inside namespace Velvolor.Android, a bare
				// Android would resolve to Velvolor.Android instead of the platform's root Android
				// namespace, which holds Android.Runtime.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// No other constructor is declared, and this one is private. Code outside Id therefore
			/// cannot create an instance, and the class acts only as a container for static
			/// members.
			/// </summary>
			private Id()
			{
			}
		}
		
		public partial class Integer
		{
			
			/// <summary>
			/// The six Integer values run from 2131296256 to 2131296261 with no gaps, but not in
			/// declaration order. This entry, listed first, is 2131296257, not the lowest value.
			/// Code must use the names and never infer a value from an entry's position.
			/// </summary>
			public const int abc_config_activityDefaultDur = 2131296257;
			
			public const int abc_config_activityShortDur = 2131296258;
			
			public const int cancel_button_image_alpha = 2131296259;
			
			public const int config_tooltipAnimTime = 2131296260;
			
			/// <summary>
			/// google_play_services_version is declared fifth but holds the lowest Integer value,
			/// 2131296256. The entry after it continues the sequence of the earlier names at
			/// 2131296261.
			/// </summary>
			public const int google_play_services_version = 2131296256;
			
			public const int status_bar_notification_info_maxnum = 2131296261;
			
			/// <summary>
			/// Reading any of the const fields above does not trigger this constructor, because C#
			/// copies a const value into the calling code at compile time. For the same reason, a
			/// caller compiled against an older value keeps that old number until it is rebuilt.
			/// </summary>
			static Integer()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			/// <summary>
			/// Like Id's, this private constructor leaves Integer usable only through its
			/// constants.
			/// </summary>
			private Integer()
			{
			}
		}
		
		public partial class Layout
		{
			
			/// <summary>
			/// Layout's 218 entries are numbered consecutively in declaration order, from
			/// 2130968576 for abc_action_bar_title_item to 2130968793 for whatsnewpopup. So the
			/// next entry, abc_action_bar_up_container, is 2130968577. The list is sorted without
			/// regard to case: accountInfoView (2130968603) precedes AutoCheckPopup (2130968604),
			/// which precedes banking (2130968605).
			/// </summary>
			public const int abc_action_bar_title_item = 2130968576;
			
			public const int abc_action_bar_up_container = 2130968577;
			
			public const int abc_action_bar_view_list_nav_layout = 2130968578;
			
			public const int abc_action_menu_item_layout = 2130968579;
			
			public const int abc_action_menu_layout = 2130968580;
			
			public const int abc_action_mode_bar = 2130968581;
			
			public const int abc_action_mode_close_item_material = 2130968582;
			
			public const int abc_activity_chooser_view = 2130968583;
			
			public const int abc_activity_chooser_view_list_item = 2130968584;
			
			public const int abc_alert_dialog_button_bar_material = 2130968585;
			
			public const int abc_alert_dialog_material = 2130968586;
			
			public const int abc_alert_dialog_title_material = 2130968587;
			
			public const int abc_dialog_title_material = 2130968588;
			
			public const int abc_expanded_menu_layout = 2130968589;
			
			public const int abc_list_menu_item_checkbox = 2130968590;
			
			public const int abc_list_menu_item_icon = 2130968591;
			
			public const int abc_list_menu_item_layout = 2130968592;
			
			public const int abc_list_menu_item_radio = 2130968593;
			
			public const int abc_popup_menu_header_item_layout = 2130968594;
			
			public const int abc_popup_menu_item_layout = 2130968595;
			
			public const int abc_screen_content_include = 2130968596;
			
			public const int abc_screen_simple = 2130968597;
			
			public const int abc_screen_simple_overlay_action_mode = 2130968598;
			
			public const int abc_screen_toolbar = 2130968599;
			
			public const int abc_search_dropdown_item_icons_2line = 2130968600;
			
			public const int abc_search_view = 2130968601;
			
			public const int abc_select_dialog_material = 2130968602;
			
			public const int accountInfoView = 2130968603;
			
			public const int AutoCheckPopup = 2130968604;
			
			public const int banking = 2130968605;
			
			public const int banking_billing = 2130968606;
			
			public const int banking_bonus_code_deposite_row = 2130968607;
			
			public const int banking_bonus_code_history = 2130968608;
			
			public const int banking_bonus_code_info = 2130968609;
			
			public const int banking_bonus_code_other_row = 2130968610;
			
			public const int banking_buychips = 2130968611;
			
			public const int banking_creditdebit = 2130968612;
			
			public const int banking_main = 2130968613;
			
			public const int banking_myprofile = 2130968614;
			
			public const int banking_otp_popup = 2130968615;
			
			public const int banking_payment_methods = 2130968616;
			
			public const int banking_popuptandc_ht = 2130968617;
			
			public const int banking_purchase_history = 2130968618;
			
			public const int banking_purchase_history_row = 2130968619;
			
			public const int banking_redeem = 2130968620;
			
			public const int banking_redeem_billing = 2130968621;
			
			public const int banking_redeem_cancel = 2130968622;
			
			public const int banking_redeem_cheque = 2130968623;
			
			public const int banking_redeem_history = 2130968624;
			
			public const int banking_redeem_history_row = 2130968625;
			
			public const int banking_redeem_online = 2130968626;
			
			public const int banking_redeem_pending_history_row = 2130968627;
			
			public const int banking_redeem_success = 2130968628;
			
			public const int banking_scratch_card_confirm = 2130968629;
			
			public const int banking_scratch_card_main = 2130968630;
			
			public const int banking_scratch_card_success = 2130968631;
			
			public const int banking_spinner_item = 2130968632;
			
			public const int banking_spinner_item_disable = 2130968633;
			
			public const int banking_spinner_item_disable_white = 2130968634;
			
			public const int banking_spinner_list_item = 2130968635;
			
			public const int banking_spinner_list_item_disable = 2130968636;
			
			public const int banking_tds_history = 2130968637;
			
			public const int banking_tds_history_row = 2130968638;
			
			public const int banking_transaction = 2130968639;
			
			public const int banking_transaction_failed = 2130968640;
			
			public const int banking_transaction_failure_new = 2130968641;
			
			public const int banking_transaction_success = 2130968642;
			
			public const int banking_transaction_success_new = 2130968643;
			
			public const int cash_tourneyregister_popup = 2130968644;
			
			public const int changepasswordView = 2130968645;
			
			public const int concede_items = 2130968646;
			
			public const int concede_opponent_popup_me = 2130968647;
			
			public const int concede_popup = 2130968648;
			
			public const int concede_timer_me_popup = 2130968649;
			
			public const int contact_us = 2130968650;
			
			public const int contact_us_new = 2130968651;
			
			public const int custom_action_bar = 2130968652;
			
			public const int dialog_achievements = 2130968653;
			
			public const int dialog_boolfieldleft = 2130968654;
			
			public const int dialog_boolfieldright = 2130968655;
			
			public const int dialog_boolfieldsubleft = 2130968656;
			
			public const int dialog_boolfieldsubright = 2130968657;
			
			public const int dialog_button = 2130968658;
			
			public const int dialog_datefield = 2130968659;
			
			public const int dialog_fieldsetlabel = 2130968660;
			
			public const int dialog_floatimage = 2130968661;
			
			public const int dialog_html = 2130968662;
			
			public const int dialog_labeldisclosure = 2130968663;
			
			public const int dialog_labelfieldbelow = 2130968664;
			
			public const int dialog_labelfieldright = 2130968665;
			
			public const int dialog_multiline_labelfieldbelow = 2130968666;
			
			public const int dialog_onofffieldright = 2130968667;
			
			public const int dialog_panel = 2130968668;
			
			public const int dialog_root = 2130968669;
			
			public const int dialog_selectlist = 2130968670;
			
			public const int dialog_selectlistfield = 2130968671;
			
			public const int dialog_textarea = 2130968672;
			
			public const int dialog_textfieldbelow = 2130968673;
			
			public const int dialog_textfieldright = 2130968674;
			
			public const int discarddedcard_items = 2130968675;
			
			public const int email_account_item = 2130968676;
			
			public const int email_account_list = 2130968677;
			
			public const int email_mobile_already_exist_popup = 2130968678;
			
			public const int entry_restrictionpopup = 2130968679;
			
			public const int ForgotPasswordView = 2130968680;
			
			/// <summary>
			/// GameView (2130968681) follows ForgotPasswordView (2130968680) directly. Capitalised
			/// names are interleaved alphabetically with lowercase ones rather than gathered at the
			/// start, and the numbering never breaks between them.
			/// </summary>
			public const int GameView = 2130968681;
			
			public const int griditem_discardedcard = 2130968682;
			
			public const int hockeyapp_activity_expiry_info = 2130968683;
			
			public const int hockeyapp_activity_feedback = 2130968684;
			
			public const int hockeyapp_activity_login = 2130968685;
			
			public const int hockeyapp_fragment_update = 2130968686;
			
			public const int hockeyapp_view_feedback_message = 2130968687;
			
			public const int lobby_confirm_popup = 2130968688;
			
			public const int lobby_ok_popup = 2130968689;
			
			public const int lobby_tourneyfragmentView = 2130968690;
			
			public const int lobbyfragmentView = 2130968691;
			
			public const int LobbyView = 2130968692;
			
			public const int LobbyView_Freeroll = 2130968693;
			
			public const int location_restrictionpopup = 2130968694;
			
			public const int LoginPopUpView = 2130968695;
			
			public const int LoginView = 2130968696;
			
			public const int loyality_info_popup = 2130968697;
			
			public const int mtt_current_ranking = 2130968698;
			
			public const int mtt_current_ranking_item = 2130968699;
			
			public const int mtt_gameroomlist = 2130968700;
			
			public const int mtt_gameroomlist_item = 2130968701;
			
			public const int mtt_level_info = 2130968702;
			
			public const int mtt_level_info_item = 2130968703;
			
			public const int mtt_lobbyfrgmentview = 2130968704;
			
			public const int mtt_player_registered = 2130968705;
			
			public const int mtt_players_registered_row = 2130968706;
			
			public const int mtt_points_threshold = 2130968707;
			
			public const int mtt_points_threshold_item = 2130968708;
			
			public const int mtt_prize_structure = 2130968709;
			
			public const int mtt_prize_structure_item = 2130968710;
			
			public const int mtt_prize_summary = 2130968711;
			
			public const int mtt_prize_summary_item = 2130968712;
			
			public const int mtt_registration_info = 2130968713;
			
			public const int mtt_tourney_join_popup = 2130968714;
			
			public const int mtt_tourney_rules = 2130968715;
			
			public const int my_tournament_item = 2130968716;
			
			public const int notification_action = 2130968717;
			
			public const int notification_action_tombstone = 2130968718;
			
			public const int notification_media_action = 2130968719;
			
			public const int notification_media_cancel_action = 2130968720;
			
			public const int notification_template_big_media = 2130968721;
			
			public const int notification_template_big_media_custom = 2130968722;
			
			public const int notification_template_big_media_narrow = 2130968723;
			
			public const int notification_template_big_media_narrow_custom = 2130968724;
			
			public const int notification_template_custom_big = 2130968725;
			
			public const int notification_template_icon_group = 2130968726;
			
			public const int notification_template_lines_media = 2130968727;
			
			public const int notification_template_media = 2130968728;
			
			public const int notification_template_media_custom = 2130968729;
			
			public const int notification_template_part_chronometer = 2130968730;
			
			public const int notification_template_part_time = 2130968731;
			
			public const int other_bank_popup = 2130968732;
			
			public const int otherbank_item = 2130968733;
			
			public const int OtpRecieveView = 2130968734;
			
			public const int palyagain_nowinner = 2130968735;
			
			public const int pay_bank_circle = 2130968736;
			
			public const int pay_payment = 2130968737;
			
			public const int pay_promocode = 2130968738;
			
			public const int pay_promocode_popup = 2130968739;
			
			public const int pay_select_amount = 2130968740;
			
			public const int playagain_msg_popup = 2130968741;
			
			public const int playagain_winner = 2130968742;
			
			public const int PopUpRedeemUpdate = 2130968743;
			
			public const int popuptandc = 2130968744;
			
			public const int pp_alert_ok = 2130968745;
			
			public const int pp_alert_ok_yes = 2130968746;
			
			public const int pp_buyinform = 2130968747;
			
			public const int pp_email_mobile_verification = 2130968748;
			
			public const int pp_finalshowpoints = 2130968749;
			
			public const int pp_gameinfo = 2130968750;
			
			public const int pp_gamelist_filter = 2130968751;
			
			public const int pp_gamesidemenu = 2130968752;
			
			public const int pp_levelinfo = 2130968753;
			
			public const int pp_menu = 2130968754;
			
			public const int pp_notification = 2130968755;
			
			public const int pp_pointinfo = 2130968756;
			
			public const int pp_rebuy = 2130968757;
			
			public const int pp_reconnect = 2130968758;
			
			public const int pp_termandcondition = 2130968759;
			
			public const int pp_validationrules = 2130968760;
			
			public const int pp_winner = 2130968761;
			
			public const int pp_wrong_declare = 2130968762;
			
			public const int promotion_details = 2130968763;
			
			public const int promotion_items = 2130968764;
			
			public const int promotion_list = 2130968765;
			
			public const int rematchpopup = 2130968766;
			
			public const int ResetPasswordView = 2130968767;
			
			public const int room_list_item = 2130968768;
			
			public const int select_dialog_item_material = 2130968769;
			
			public const int select_dialog_multichoice_material = 2130968770;
			
			public const int select_dialog_singlechoice_material = 2130968771;
			
			public const int SendOtpView = 2130968772;
			
			public const int settingsView = 2130968773;
			
			public const int showpoints_item = 2130968774;
			
			public const int SignUpView = 2130968775;
			
			public const int SplashScreen = 2130968776;
			
			public const int split_pot_popup = 2130968777;
			
			public const int support_simple_spinner_dropdown_item = 2130968778;
			
			public const int tabel2 = 2130968779;
			
			public const int tabel4 = 2130968780;
			
			public const int tabel6 = 2130968781;
			
			public const int table_footer = 2130968782;
			
			public const int table_header = 2130968783;
			
			/// <summary>
			/// Toolbar sits between table_header (2130968783) and tooltip (2130968785), another
			/// case of the case-insensitive order. Compared without case, "toolbar" comes before
			/// "tooltip" at the fifth letter, b before t.
			/// </summary>
			public const int Toolbar = 2130968784;
			
			public const int tooltip = 2130968785;
			
			public const int tourney_list_item = 2130968786;
			
			public const int tourney_moreinfo = 2130968787;
			
			public const int tourney_moreinfo_item = 2130968788;
			
			public const int tourney_results = 2130968789;
			
			public const int tourney_ticket_claim = 2130968790;
			
			public const int tourney_ticket_claim_item = 2130968791;
			
			public const int whatis_upi = 2130968792;
			
			/// <summary>
			/// whatsnewpopup is both the last Layout name and the highest Layout value, 2130968793.
			/// Every Layout identifier therefore lies in the closed range 2130968576 to 2130968793.
			/// </summary>
			public const int whatsnewpopup = 2130968793;
			
			/// <summary>
			/// If UpdateIdValues throws here, the runtime wraps the exception in a
			/// TypeInitializationException. Layout is then left uninitialised, and every later use
			/// of its non-const members throws again for the rest of the process, without the call
			/// being retried.
			/// </summary>
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Layout()
			{
			}
		}
		
		public partial class Menu
		{
			
			/// <summary>
			/// Menu holds two adjacent values: 2131689472 for lobby_action_bar and 2131689473 for
			/// menu, the highest identifier in the file. Every identifier here is a plain int, so
			/// the compiler will accept a Menu value where a Layout value is meant. Only the
			/// correct class prefix in the calling code keeps them apart.
			/// </summary>
			public const int lobby_action_bar = 2131689472;
			
			public const int menu = 2131689473;
			
			static Menu()
			{
				// This call takes no arguments and, whatever it changes, cannot alter the const
				// fields above. A const has no storage to overwrite, and its value is fixed by
				// this source.
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Menu()
			{
			}
		}
		
		public partial class Mipmap
		{
			
			/// <summary>
			/// Mipmap's single entry, Icon = 2130903040, is the lowest identifier in the file. The
			/// classes are declared alphabetically, but their ranges are ordered differently:
			/// Mipmap, Layout, Raw, String, Integer, then Menu. Mipmap's value is below Layout's
			/// 2130968576 even though Layout is declared first.
			/// </summary>
			public const int Icon = 2130903040;
			
			static Mipmap()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Mipmap()
			{
			}
		}
		
		public partial class Raw
		{
			
			/// <summary>
			/// Raw's eleven entries run from 2131165184 (card) to 2131165194 (winner). Here
			/// declaration order and numeric order agree, each name adding one, so shuffle, the
			/// seventh, is 2131165184 + 6 = 2131165190.
			/// </summary>
			public const int card = 2131165184;
			
			public const int clocknew = 2131165185;
			
			public const int cutjoker = 2131165186;
			
			public const int package_info = 2131165187;
			
			public const int playercard = 2131165188;
			
			public const int rebuyoffered = 2131165189;
			
			public const int shuffle = 2131165190;
			
			public const int started = 2131165191;
			
			public const int switchturn = 2131165192;
			
			public const int userturn = 2131165193;
			
			public const int winner = 2131165194;
			
			/// <summary>
			/// The runtime ensures this static constructor runs once even if several threads touch
			/// Raw at the same moment. The other threads block until it has finished.
			/// </summary>
			static Raw()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private Raw()
			{
			}
		}
		
		public partial class String
		{
			
			/// <summary>
			/// String's names are sorted ordinally, capitals first, so ApplicationName, Hello and
			/// the Tourney entries come before abc_action_bar_home_description. Unlike Layout, the
			/// values do not follow that order. ApplicationName is 2131230779, while Hello, listed
			/// after it, is 2131230778.
			/// </summary>
			public const int ApplicationName = 2131230779;
			
			public const int Hello = 2131230778;
			
			/// <summary>
			/// TourneyInfo1 to TourneyInfo3 (2131230915 to 2131230917) and TourneyRule1 to
			/// TourneyRule7 (2131230918 to 2131230924) are consecutive runs. Within each run, the
			/// nth entry equals the first plus n−1; for example, TourneyRule4 is 2131230918 + 3 =
			/// 2131230921. TourneyRule7, at 2131230924, is the highest String value.
			/// </summary>
			public const int TourneyInfo1 = 2131230915;
			
			public const int TourneyInfo2 = 2131230916;
			
			public const int TourneyInfo3 = 2131230917;
			
			public const int TourneyRule1 = 2131230918;
			
			public const int TourneyRule2 = 2131230919;
			
			public const int TourneyRule3 = 2131230920;
			
			public const int TourneyRule4 = 2131230921;
			
			public const int TourneyRule5 = 2131230922;
			
			public const int TourneyRule6 = 2131230923;
			
			public const int TourneyRule7 = 2131230924;
			
			public const int abc_action_bar_home_description = 2131230745;
			
			public const int abc_action_bar_home_description_format = 2131230746;
			
			public const int abc_action_bar_home_subtitle_description_format = 2131230747;
			
			public const int abc_action_bar_up_description = 2131230748;
			
			public const int abc_action_menu_overflow_description = 2131230749;
			
			public const int abc_action_mode_done = 2131230750;
			
			public const int abc_activity_chooser_view_see_all = 2131230751;
			
			public const int abc_activitychooserview_choose_application = 2131230752;
			
			public const int abc_capital_off = 2131230753;
			
			public const int abc_capital_on = 2131230754;
			
			/// <summary>
			/// The twelve abc_font_family entries occupy 2131230766 to 2131230777 in declaration
			/// order. abc_search_hint, declared after them, has a lower value, 2131230755, so
			/// numeric order breaks across groups of names.
			/// </summary>
			public const int abc_font_family_body_1_material = 2131230766;
			
			public const int abc_font_family_body_2_material = 2131230767;
			
			public const int abc_font_family_button_material = 2131230768;
			
			public const int abc_font_family_caption_material = 2131230769;
			
			public const int abc_font_family_display_1_material = 2131230770;
			
			public const int abc_font_family_display_2_material = 2131230771;
			
			public const int abc_font_family_display_3_material = 2131230772;
			
			public const int abc_font_family_display_4_material = 2131230773;
			
			public const int abc_font_family_headline_material = 2131230774;
			
			public const int abc_font_family_menu_material = 2131230775;
			
			public const int abc_font_family_subhead_material = 2131230776;
			
			public const int abc_font_family_title_material = 2131230777;
			
			public const int abc_search_hint = 2131230755;
			
			public const int abc_searchview_description_clear = 2131230756;
			
			public const int abc_searchview_description_query = 2131230757;
			
			public const int abc_searchview_description_search = 2131230758;
			
			public const int abc_searchview_description_submit = 2131230759;
			
			public const int abc_searchview_description_voice = 2131230760;
			
			public const int abc_shareactionprovider_share_with = 2131230761;
			
			public const int abc_shareactionprovider_share_with_application = 2131230762;
			
			public const int abc_toolbar_collapse_description = 2131230763;
			
			public const int addacontactnumber = 2131230904;
			
			public const int affiliatelink = 2131230901;
			
			/// <summary>
			/// app_name (2131230870) and ApplicationName (2131230779) are two separate identifiers.
			/// Code that reads one gets nothing from the other, and a change to one string resource
			/// leaves the other unaffected.
			/// </summary>
			public const int app_name = 2131230870;
			
			public const int banklink = 2131230900;
			
			public const int betmultiplier = 2131230880;
			
			public const int betx = 2131230881;
			
			public const int com_crashlytics_android_build_id = 2131230910;
			
			public const int common_google_play_services_enable_button = 2131230729;
			
			public const int common_google_play_services_enable_text = 2131230730;
			
			public const int common_google_play_services_enable_title = 2131230731;
			
			public const int common_google_play_services_install_button = 2131230732;
			
			public const int common_google_play_services_install_text = 2131230733;
			
			public const int common_google_play_services_install_title = 2131230734;
			
			public const int common_google_play_services_notification_ticker = 2131230735;
			
			public const int common_google_play_services_unknown_issue = 2131230728;
			
			public const int common_google_play_services_unsupported_text = 2131230736;
			
			public const int common_google_play_services_update_button = 2131230737;
			
			public const int common_google_play_services_update_text = 2131230738;
			
			public const int common_google_play_services_update_title = 2131230739;
			
			public const int common_google_play_services_updating_text = 2131230740;
			
			public const int common_google_play_services_wear_update_text = 2131230741;
			
			public const int common_open_on_phone = 2131230742;
			
			public const int common_signin_button_text = 2131230743;
			
			public const int common_signin_button_text_long = 2131230744;
			
			public const int dealno = 2131230885;
			
			public const int default_web_client_id = 2131230722;
			
			public const int devicetype = 2131230905;
			
			public const int fcm_sender_id = 2131230913;
			
			public const int feedbacklink = 2131230902;
			
			public const int filter_reset = 2131230895;
			
			public const int firebase_database_url = 2131230723;
			
			public const int forgotpass = 2131230874;
			
			public const int ga_trackingId = 2131230869;
			
			public const int gameinfo_header = 2131230873;
			
			/// <summary>
			/// gcm_defaultSenderId holds 2131230720, the lowest value in String. google_app_id is
			/// declared later in the list but comes next numerically, at 2131230721.
			/// </summary>
			public const int gcm_defaultSenderId = 2131230720;
			
			public const int gcm_fallback_notification_channel_label = 2131230727;
			
			public const int google_api_key = 2131230724;
			
			public const int google_app_id = 2131230721;
			
			public const int google_crash_reporting_api_key = 2131230725;
			
			public const int google_storage_bucket = 2131230726;
			
			public const int hands = 2131230882;
			
			public const int helpline = 2131230903;
			
			public const int hockeyapp_crash_dialog_app_name_fallback = 2131230781;
			
			public const int hockeyapp_crash_dialog_message = 2131230782;
			
			public const int hockeyapp_crash_dialog_negative_button = 2131230783;
			
			public const int hockeyapp_crash_dialog_neutral_button = 2131230784;
			
			public const int hockeyapp_crash_dialog_positive_button = 2131230785;
			
			public const int hockeyapp_crash_dialog_title = 2131230786;
			
			public const int hockeyapp_dialog_error_message = 2131230787;
			
			public const int hockeyapp_dialog_error_title = 2131230788;
			
			public const int hockeyapp_dialog_negative_button = 2131230789;
			
			public const int hockeyapp_dialog_positive_button = 2131230790;
			
			public const int hockeyapp_download_failed_dialog_message = 2131230791;
			
			public const int hockeyapp_download_failed_dialog_negative_button = 2131230792;
			
			public const int hockeyapp_download_failed_dialog_positive_button = 2131230793;
			
			public const int hockeyapp_download_failed_dialog_title = 2131230794;
			
			public const int hockeyapp_error_install_form_unknown_sources_disabled = 2131230795;
			
			public const int hockeyapp_error_no_external_storage_permission = 2131230796;
			
			public const int hockeyapp_error_no_network_message = 2131230797;
			
			public const int hockeyapp_expiry_info_text = 2131230798;
			
			public const int hockeyapp_expiry_info_title = 2131230799;
			
			public const int hockeyapp_feedback_attach_file = 2131230800;
			
			public const int hockeyapp_feedback_attach_picture = 2131230801;
			
			public const int hockeyapp_feedback_attachment_added = 2131230802;
			
			public const int hockeyapp_feedback_attachment_button_text = 2131230803;
			
			public const int hockeyapp_feedback_attachment_error = 2131230804;
			
			public const int hockeyapp_feedback_attachment_loading = 2131230805;
			
			public const int hockeyapp_feedback_attachment_remove_description = 2131230806;
			
			public const int hockeyapp_feedback_attachment_removed = 2131230807;
			
			public const int hockeyapp_feedback_email_hint = 2131230808;
			
			public const int hockeyapp_feedback_email_hint_required = 2131230809;
			
			public const int hockeyapp_feedback_fetching_feedback_text = 2131230810;
			
			public const int hockeyapp_feedback_generic_error = 2131230811;
			
			public const int hockeyapp_feedback_last_updated_text = 2131230812;
			
			public const int hockeyapp_feedback_max_attachments_allowed = 2131230813;
			
			public const int hockeyapp_feedback_message_hint = 2131230814;
			
			public const int hockeyapp_feedback_message_hint_required = 2131230815;
			
			public const int hockeyapp_feedback_name_hint = 2131230816;
			
			public const int hockeyapp_feedback_name_hint_required = 2131230817;
			
			public const int hockeyapp_feedback_new_answer_notification_message = 2131230818;
			
			public const int hockeyapp_feedback_notification_channel = 2131230867;
			
			public const int hockeyapp_feedback_notification_title = 2131230819;
			
			public const int hockeyapp_feedback_refresh_button_text = 2131230820;
			
			public const int hockeyapp_feedback_response_button_text = 2131230821;
			
			public const int hockeyapp_feedback_screenshot_fail = 2131230822;
			
			public const int hockeyapp_feedback_screenshot_notification_message = 2131230823;
			
			public const int hockeyapp_feedback_select_file = 2131230824;
			
			public const int hockeyapp_feedback_select_picture = 2131230825;
			
			public const int hockeyapp_feedback_send_button_text = 2131230826;
			
			public const int hockeyapp_feedback_send_generic_error = 2131230827;
			
			public const int hockeyapp_feedback_send_network_error = 2131230828;
			
			public const int hockeyapp_feedback_sending_feedback_text = 2131230829;
			
			public const int hockeyapp_feedback_sent_toast = 2131230830;
			
			public const int hockeyapp_feedback_subject_hint = 2131230831;
			
			public const int hockeyapp_feedback_subject_hint_required = 2131230832;
			
			public const int hockeyapp_feedback_title = 2131230833;
			
			public const int hockeyapp_feedback_validate_email_empty = 2131230834;
			
			public const int hockeyapp_feedback_validate_email_error = 2131230835;
			
			public const int hockeyapp_feedback_validate_name_error = 2131230836;
			
			public const int hockeyapp_feedback_validate_subject_error = 2131230837;
			
			public const int hockeyapp_feedback_validate_text_error = 2131230838;
			
			public const int hockeyapp_login_email_hint_required = 2131230839;
			
			public const int hockeyapp_login_headline_text = 2131230840;
			
			public const int hockeyapp_login_headline_text_email_only = 2131230841;
			
			public const int hockeyapp_login_login_button_text = 2131230842;
			
			public const int hockeyapp_login_missing_credentials_toast = 2131230843;
			
			public const int hockeyapp_login_password_hint_required = 2131230844;
			
			public const int hockeyapp_paint_dialog_message = 2131230845;
			
			public const int hockeyapp_paint_dialog_negative_button = 2131230846;
			
			public const int hockeyapp_paint_dialog_neutral_button = 2131230847;
			
			public const int hockeyapp_paint_dialog_positive_button = 2131230848;
			
			public const int hockeyapp_paint_indicator_toast = 2131230849;
			
			public const int hockeyapp_paint_menu_clear = 2131230850;
			
			public const int hockeyapp_paint_menu_save = 2131230851;
			
			public const int hockeyapp_paint_menu_undo = 2131230852;
			
			public const int hockeyapp_update_already_installed = 2131230853;
			
			public const int hockeyapp_update_button = 2131230854;
			
			public const int hockeyapp_update_dialog_message = 2131230855;
			
			public const int hockeyapp_update_dialog_negative_button = 2131230856;
			
			public const int hockeyapp_update_dialog_positive_button = 2131230857;
			
			public const int hockeyapp_update_dialog_title = 2131230858;
			
			public const int hockeyapp_update_loading = 2131230859;
			
			public const int hockeyapp_update_mandatory_toast = 2131230860;
			
			public const int hockeyapp_update_newest_version = 2131230861;
			
			public const int hockeyapp_update_no_info = 2131230862;
			
			public const int hockeyapp_update_restore = 2131230863;
			
			public const int hockeyapp_update_title = 2131230864;
			
			public const int hockeyapp_update_unknown_size = 2131230865;
			
			public const int hockeyapp_update_version = 2131230866;
			
			public const int hockeyapp_update_version_details_label = 2131230868;
			
			public const int infolink = 2131230899;
			
			/// <summary>
			/// lblAlternateMobileNo (2131230896) sorts between infolink and level because ordinal
			/// comparison decides at the second letter, b before e.
			/// </summary>
			public const int lblAlternateMobileNo = 2131230896;
			
			public const int level = 2131230878;
			
			public const int levelinfo_header = 2131230897;
			
			public const int library_name = 2131230780;
			
			public const int loginhint = 2131230871;
			
			public const int loginlegaltext = 2131230875;
			
			public const int maxchips = 2131230888;
			
			public const int minchips = 2131230887;
			
			public const int moreinfo = 2131230909;
			
			public const int password_hint = 2131230872;
			
			public const int players = 2131230886;
			
			public const int pointinfo_header = 2131230898;
			
			public const int redeem_note_msg = 2131230894;
			
			public const int redeem_success_msg = 2131230893;
			
			public const int rematch = 2131230908;
			
			public const int resend = 2131230911;
			
			public const int search_menu_title = 2131230764;
			
			public const int signupterms = 2131230876;
			
			public const int size = 2131230889;
			
			/// <summary>
			/// status_bar_notification_info_overflow is 2131230765, while Integer's similarly named
			/// status_bar_notification_info_maxnum is 2131296261. The class the caller names
			/// decides which identifier it gets, not the shared prefix.
			/// </summary>
			public const int status_bar_notification_info_overflow = 2131230765;
			
			public const int tableid = 2131230884;
			
			public const int term_conditions = 2131230906;
			
			public const int threshold = 2131230879;
			
			public const int ticket = 2131230883;
			
			public const int timer = 2131230914;
			
			public const int tourneyrules = 2131230877;
			
			public const int txtRealCashBonus = 2131230891;
			
			public const int txtRedeemableAmount = 2131230892;
			
			public const int txtTermConditions = 2131230890;
			
			/// <summary>
			/// verificationbonus (2131230912) sits among values from 2131230910 to 2131230914 that
			/// are scattered across the alphabet. Adjacent numbers here say nothing about adjacent
			/// names.
			/// </summary>
			public const int verificationbonus = 2131230912;
			
			public const int view_promo = 2131230907;
			
			/// <summary>
			/// Inside Resource and its nested classes, the simple name String binds to this nested
			/// class rather than System.String. Code placed there must write string or
			/// System.String when it means text.
			/// </summary>
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}

			private String()
			{
			}
		}
	}
}
#pragma warning restore 1591
