#pragma warning disable 1591

namespace com.bravedor.tallato {
    public partial class Resource {
        public partial class String {
            
            // aapt resource value: 0x7f090144
            public const int ALL = 2131296580;
            
            // aapt resource value: 0x7f09013a
            public const int All = 2131296570;
            
            // aapt resource value: 0x7f090129
            public const int BREW = 2131296553;
            
            // aapt resource value: 0x7f090135
            public const int BUY = 2131296565;
            
            // aapt resource value: 0x7f09012f
            public const int Brewed = 2131296559;
            
            // aapt resource value: 0x7f090131
            public const int Browse_all_recipes = 2131296561;
            
            // aapt resource value: 0x7f090140
            public const int COFFEEPEDIA = 2131296576;
            
            // aapt resource value: 0x7f09012c
            public const int Cappuccino = 2131296556;
            
            // aapt resource value: 0x7f09014b
            public const int Coffee = 2131296587;
            
            // aapt resource value: 0x7f090136
            public const int DETAILS = 2131296566;
            
            // aapt resource value: 0x7f090150
            public const int DISCOVER = 2131296592;
            
            // aapt resource value: 0x7f090149
            public const int Date_of_birth = 2131296585;
            
            // aapt resource value: 0x7f090139
            public const int Delete = 2131296569;
            
            // aapt resource value: 0x7f090148
            public const int Email = 2131296584;
            
            // aapt resource value: 0x7f090125
            public const int Enjoy = 2131296549;
            
            // aapt resource value: 0x7f09012e
            public const int Espresso = 2131296558;
            
            // aapt resource value: 0x7f090130
            public const int Espresso_Lungo = 2131296560;
            
            // aapt resource value: 0x7f090137
            public const int Favorite = 2131296567;
            
            // aapt resource value: 0x7f09013b
            public const int Favorites = 2131296571;
            
            // aapt resource value: 0x7f090146
            public const int First_name = 2131296582;
            
            // aapt resource value: 0x7f09012d
            public const int Hot_water = 2131296557;
            
            // aapt resource value: 0x7f090132
            public const int How_to_prepare = 2131296562;
            
            // aapt resource value: 0x7f09013f
            public const int INSPIRING = 2131296575;
            
            // aapt resource value: 0x7f090147
            public const int Last_name = 2131296583;
            
            // aapt resource value: 0x7f09012a
            public const int Latte_Macchiato = 2131296554;
            
            // aapt resource value: 0x7f090133
            public const int MODIFY = 2131296563;
            
            // aapt resource value: 0x7f090142
            public const int MONTH = 2131296578;
            
            // aapt resource value: 0x7f09014f
            public const int Machine = 2131296591;
            
            // aapt resource value: 0x7f09012b
            public const int Milk = 2131296555;
            
            // aapt resource value: 0x7f09014e
            public const int My_cups = 2131296590;
            
            // aapt resource value: 0x7f090151
            public const int OK = 2131296593;
            
            // aapt resource value: 0x7f090145
            public const int PERIOD = 2131296581;
            
            // aapt resource value: 0x7f09014a
            public const int Phone_number = 2131296586;
            
            // aapt resource value: 0x7f09014d
            public const int Power = 2131296589;
            
            // aapt resource value: 0x7f09013e
            public const int RECIPES = 2131296574;
            
            // aapt resource value: 0x7f090152
            public const int RINSE = 2131296594;
            
            // aapt resource value: 0x7f09013c
            public const int Recents = 2131296572;
            
            // aapt resource value: 0x7f09013d
            public const int Scheduled = 2131296573;
            
            // aapt resource value: 0x7f090138
            public const int Schedule = 2131296568;
            
            // aapt resource value: 0x7f090127
            public const int Searching_for = 2131296551;
            
            // aapt resource value: 0x7f090134
            public const int SPECIAL_CASE_SAVINGS = 2131296564;
            
            // aapt resource value: 0x7f090126
            public const int Stop = 2131296550;
            
            // aapt resource value: 0x7f090153
            public const int START = 2131296595;
            
            // aapt resource value: 0x7f090141
            public const int WEEK = 2131296577;
            
            // aapt resource value: 0x7f09014c
            public const int Water = 2131296588;
            
            // aapt resource value: 0x7f090128
            public const int Y5_IPERESPRESSO = 2131296552;
            
            // aapt resource value: 0x7f090143
            public const int YEAR = 2131296579;
            
            // aapt resource value: 0x7f090019
            public const int abc_action_bar_home_description = 2131296281;
            
            // aapt resource value: 0x7f09001a
            public const int abc_action_bar_home_description_format = 2131296282;
            
            // aapt resource value: 0x7f09001b
            public const int abc_action_bar_home_subtitle_description_format = 2131296283;
            
            // aapt resource value: 0x7f09001c
            public const int abc_action_bar_up_description = 2131296284;
            
            // aapt resource value: 0x7f09001d
            public const int abc_action_menu_overflow_description = 2131296285;
            
            // aapt resource value: 0x7f09001e
            public const int abc_action_mode_done = 2131296286;
            
            // aapt resource value: 0x7f09001f
            public const int abc_activity_chooser_view_see_all = 2131296287;
            
            // aapt resource value: 0x7f090020
            public const int abc_activitychooserview_choose_application = 2131296288;
            
            // aapt resource value: 0x7f090021
            public const int abc_capital_off = 2131296289;
            
            // aapt resource value: 0x7f090022
            public const int abc_capital_on = 2131296290;
            
            // aapt resource value: 0x7f09002e
            public const int abc_font_family_body_1_material = 2131296302;
            
            // aapt resource value: 0x7f09002f
            public const int abc_font_family_body_2_material = 2131296303;
            
            // aapt resource value: 0x7f090030
            public const int abc_font_family_button_material = 2131296304;
            
            // aapt resource value: 0x7f090031
            public const int abc_font_family_caption_material = 2131296305;
            
            // aapt resource value: 0x7f090032
            public const int abc_font_family_display_1_material = 2131296306;
            
            // aapt resource value: 0x7f090033
            public const int abc_font_family_display_2_material = 2131296307;
            
            // aapt resource value: 0x7f090034
            public const int abc_font_family_display_3_material = 2131296308;
            
            // aapt resource value: 0x7f090035
            public const int abc_font_family_display_4_material = 2131296309;
            
            // aapt resource value: 0x7f090036
            public const int abc_font_family_headline_material = 2131296310;
            
            // aapt resource value: 0x7f090037
            public const int abc_font_family_menu_material = 2131296311;
            
            // aapt resource value: 0x7f090038
            public const int abc_font_family_subhead_material = 2131296312;
            
            // aapt resource value: 0x7f090039
            public const int abc_font_family_title_material = 2131296313;
            
            // aapt resource value: 0x7f090023
            public const int abc_search_hint = 2131296291;
            
            // aapt resource value: 0x7f090024
            public const int abc_searchview_description_clear = 2131296292;
            
            // aapt resource value: 0x7f090025
            public const int abc_searchview_description_query = 2131296293;
            
            // aapt resource value: 0x7f090026
            public const int abc_searchview_description_search = 2131296294;
            
            // aapt resource value: 0x7f090027
            public const int abc_searchview_description_submit = 2131296295;
            
            // aapt resource value: 0x7f090028
            public const int abc_searchview_description_voice = 2131296296;
            
            // aapt resource value: 0x7f090029
            public const int abc_shareactionprovider_share_with = 2131296297;
            
            // aapt resource value: 0x7f09002a
            public const int abc_shareactionprovider_share_with_application = 2131296298;
            
            // aapt resource value: 0x7f09002b
            public const int abc_toolbar_collapse_description = 2131296299;
            
            // aapt resource value: 0x7f09008c
            public const int acessibility_recurrence_choose_end_date_description = 2131296396;
            
            // aapt resource value: 0x7f0900fc
            public const int action_settings = 2131296508;
            
            // aapt resource value: 0x7f09008d
            public const int ampm_circle_radius_multiplier = 2131296397;
            
            // aapt resource value: 0x7f0900fb
            public const int app_name = 2131296507;
            
            // aapt resource value: 0x7f090011
            public const int appbar_scrolling_view_behavior = 2131296273;
            
            // aapt resource value: 0x7f090124
            public const int auto_connect_label_connecting = 2131296548;
            
            // aapt resource value: 0x7f090012
            public const int bottom_sheet_behavior = 2131296274;
            
            // aapt resource value: 0x7f090154
            public const int brew_again = 2131296596;
            
            // aapt resource value: 0x7f090155
            public const int brew_save = 2131296597;
            
            // aapt resource value: 0x7f090165
            public const int capsule_discover = 2131296613;
            
            // aapt resource value: 0x7f090013
            public const int character_counter_pattern = 2131296275;
            
            // aapt resource value: 0x7f09008e
            public const int circle_radius_multiplier = 2131296398;
            
            // aapt resource value: 0x7f09008f
            public const int circle_radius_multiplier_24HourMode = 2131296399;
            
            // aapt resource value: 0x7f090000
            public const int common_google_play_services_enable_button = 2131296256;
            
            // aapt resource value: 0x7f090001
            public const int common_google_play_services_enable_text = 2131296257;
            
            // aapt resource value: 0x7f090002
            public const int common_google_play_services_enable_title = 2131296258;
            
            // aapt resource value: 0x7f090003
            public const int common_google_play_services_install_button = 2131296259;
            
            // aapt resource value: 0x7f090004
            public const int common_google_play_services_install_text = 2131296260;
            
            // aapt resource value: 0x7f090005
            public const int common_google_play_services_install_title = 2131296261;
            
            // aapt resource value: 0x7f090006
            public const int common_google_play_services_notification_ticker = 2131296262;
            
            // aapt resource value: 0x7f090010
            public const int common_google_play_services_unknown_issue = 2131296272;
            
            // aapt resource value: 0x7f090007
            public const int common_google_play_services_unsupported_text = 2131296263;
            
            // aapt resource value: 0x7f090008
            public const int common_google_play_services_update_button = 2131296264;
            
            // aapt resource value: 0x7f090009
            public const int common_google_play_services_update_text = 2131296265;
            
            // aapt resource value: 0x7f09000a
            public const int common_google_play_services_update_title = 2131296266;
            
            // aapt resource value: 0x7f09000b
            public const int common_google_play_services_updating_text = 2131296267;
            
            // aapt resource value: 0x7f09000c
            public const int common_google_play_services_wear_update_text = 2131296268;
            
            // aapt resource value: 0x7f0900d3
            public const int common_no = 2131296467;
            
            // aapt resource value: 0x7f09000d
            public const int common_open_on_phone = 2131296269;
            
            // aapt resource value: 0x7f09000e
            public const int common_signin_button_text = 2131296270;
            
            // aapt resource value: 0x7f09000f
            public const int common_signin_button_text_long = 2131296271;
            
            // aapt resource value: 0x7f0900d2
            public const int common_yes = 2131296466;
            
            // aapt resource value: 0x7f090108
            public const int connect_machine_actions_decalcify = 2131296520;
            
            // aapt resource value: 0x7f090109
            public const int connect_machine_actions_guides_and_help = 2131296521;
            
            // aapt resource value: 0x7f09010a
            public const int connect_machine_actions_manuals = 2131296522;
            
            // aapt resource value: 0x7f09010b
            public const int connect_machine_actions_troubleshooting = 2131296523;
            
            // aapt resource value: 0x7f090102
            public const int connect_machine_bottomContainer_bt_label = 2131296514;
            
            // aapt resource value: 0x7f090104
            public const int connect_machine_bottomContainer_firstElement_button = 2131296516;
            
            // aapt resource value: 0x7f090103
            public const int connect_machine_bottomContainer_firstElement_label = 2131296515;
            
            // aapt resource value: 0x7f090105
            public const int connect_machine_bottomContainer_secondElement_label = 2131296517;
            
            // aapt resource value: 0x7f09010e
            public const int connect_machine_choose_machine_footer_description = 2131296526;
            
            // aapt resource value: 0x7f09010d
            public const int connect_machine_choose_machine_footer_title = 2131296525;
            
            // aapt resource value: 0x7f09010c
            public const int connect_machine_choose_machine_header = 2131296524;
            
            // aapt resource value: 0x7f090100
            public const int connect_machine_connect_button = 2131296512;
            
            // aapt resource value: 0x7f0900ff
            public const int connect_machine_connect_title = 2131296511;
            
            // aapt resource value: 0x7f090112
            public const int connect_machine_connected = 2131296530;
            
            // aapt resource value: 0x7f090111
            public const int connect_machine_connecting = 2131296529;
            
            // aapt resource value: 0x7f090101
            public const int connect_machine_disconnect_button = 2131296513;
            
            // aapt resource value: 0x7f090107
            public const int connect_machine_last_used_label = 2131296519;
            
            // aapt resource value: 0x7f09010f
            public const int connect_machine_rinse_button = 2131296527;
            
            // aapt resource value: 0x7f090106
            public const int connect_machine_status_label = 2131296518;
            
            // aapt resource value: 0x7f090169
            public const int consumptionDispatcher_foregroundNotification_text = 2131296617;
            
            // aapt resource value: 0x7f090168
            public const int consumptionDispatcher_foregroundNotification_title = 2131296616;
            
            // aapt resource value: 0x7f090156
            public const int continue_label = 2131296598;
            
            // aapt resource value: 0x7f090090
            public const int day_c = 2131296400;
            
            // aapt resource value: 0x7f090091
            public const int day_of_week_label_typeface = 2131296401;
            
            // aapt resource value: 0x7f090092
            public const int day_picker_description = 2131296402;
            
            // aapt resource value: 0x7f090163
            public const int decalcify_descaling_message = 2131296611;
            
            // aapt resource value: 0x7f090093
            public const int deleted_key = 2131296403;
            
            // aapt resource value: 0x7f090110
            public const int dialogMessage = 2131296528;
            
            // aapt resource value: 0x7f090162
            public const int dialog_descaling_button_accept = 2131296610;
            
            // aapt resource value: 0x7f090161
            public const int dialog_descaling_button_discard = 2131296609;
            
            // aapt resource value: 0x7f0900fe
            public const int dialog_save = 2131296510;
            
            // aapt resource value: 0x7f090094
            public const int done_label = 2131296404;
            
            // aapt resource value: 0x7f09016d
            public const int drs_createplace_button_create = 2131296621;
            
            // aapt resource value: 0x7f09016a
            public const int drs_createplace_header = 2131296618;
            
            // aapt resource value: 0x7f09016f
            public const int drs_createplace_info_label = 2131296623;
            
            // aapt resource value: 0x7f09016e
            public const int drs_createplace_loader_label = 2131296622;
            
            // aapt resource value: 0x7f09016b
            public const int drs_createplace_location_msg = 2131296619;
            
            // aapt resource value: 0x7f09016c
            public const int drs_createplace_location_name_hint = 2131296620;
            
            // aapt resource value: 0x7f090172
            public const int drs_stockview_footer_text = 2131296626;
            
            // aapt resource value: 0x7f090170
            public const int drs_stockview_header = 2131296624;
            
            // aapt resource value: 0x7f090171
            public const int drs_stockview_message_text = 2131296625;
            
            // aapt resource value: 0x7f090122
            public const int emptyList = 2131296546;
            
            // aapt resource value: 0x7f090095
            public const int endByDate = 2131296405;
            
            // aapt resource value: 0x7f0900fd
            public const int errorMachineCapsule = 2131296509;
            
            // aapt resource value: 0x7f090096
            public const int every_weekday = 2131296406;
            
            // aapt resource value: 0x7f090097
            public const int expiration_picker_seperator = 2131296407;
            
            // aapt resource value: 0x7f090098
            public const int hint_time_zone_search = 2131296408;
            
            // aapt resource value: 0x7f090099
            public const int hms_picker_hours_label = 2131296409;
            
            // aapt resource value: 0x7f09009a
            public const int hms_picker_minutes_label = 2131296410;
            
            // aapt resource value: 0x7f09009b
            public const int hms_picker_seconds_label = 2131296411;
            
            // aapt resource value: 0x7f09003b
            public const int hockeyapp_crash_dialog_app_name_fallback = 2131296315;
            
            // aapt resource value: 0x7f09003c
            public const int hockeyapp_crash_dialog_message = 2131296316;
            
            // aapt resource value: 0x7f09003d
            public const int hockeyapp_crash_dialog_negative_button = 2131296317;
            
            // aapt resource value: 0x7f09003e
            public const int hockeyapp_crash_dialog_neutral_button = 2131296318;
            
            // aapt resource value: 0x7f09003f
            public const int hockeyapp_crash_dialog_positive_button = 2131296319;
            
            // aapt resource value: 0x7f090040
            public const int hockeyapp_crash_dialog_title = 2131296320;
            
            // aapt resource value: 0x7f090041
            public const int hockeyapp_dialog_error_message = 2131296321;
            
            // aapt resource value: 0x7f090042
            public const int hockeyapp_dialog_error_title = 2131296322;
            
            // aapt resource value: 0x7f090043
            public const int hockeyapp_dialog_negative_button = 2131296323;
            
            // aapt resource value: 0x7f090044
            public const int hockeyapp_dialog_positive_button = 2131296324;
            
            // aapt resource value: 0x7f090045
            public const int hockeyapp_download_failed_dialog_message = 2131296325;
            
            // aapt resource value: 0x7f090046
            public const int hockeyapp_download_failed_dialog_negative_button = 2131296326;
            
            // aapt resource value: 0x7f090047
            public const int hockeyapp_download_failed_dialog_positive_button = 2131296327;
            
            // aapt resource value: 0x7f090048
            public const int hockeyapp_download_failed_dialog_title = 2131296328;
            
            // aapt resource value: 0x7f090049
            public const int hockeyapp_error_no_network_message = 2131296329;
            
            // aapt resource value: 0x7f09004a
            public const int hockeyapp_expiry_info_text = 2131296330;
            
            // aapt resource value: 0x7f09004b
            public const int hockeyapp_expiry_info_title = 2131296331;
            
            // aapt resource value: 0x7f09004c
            public const int hockeyapp_feedback_attach_file = 2131296332;
            
            // aapt resource value: 0x7f09004d
            public const int hockeyapp_feedback_attach_picture = 2131296333;
            
            // aapt resource value: 0x7f09004e
            public const int hockeyapp_feedback_attachment_added = 2131296334;
            
            // aapt resource value: 0x7f09004f
            public const int hockeyapp_feedback_attachment_button_text = 2131296335;
            
            // aapt resource value: 0x7f090050
            public const int hockeyapp_feedback_attachment_error = 2131296336;
            
            // aapt resource value: 0x7f090051
            public const int hockeyapp_feedback_attachment_loading = 2131296337;
            
            // aapt resource value: 0x7f090052
            public const int hockeyapp_feedback_attachment_remove_description = 2131296338;
            
            // aapt resource value: 0x7f090053
            public const int hockeyapp_feedback_attachment_removed = 2131296339;
            
            // aapt resource value: 0x7f090054
            public const int hockeyapp_feedback_email_hint = 2131296340;
            
            // aapt resource value: 0x7f090055
            public const int hockeyapp_feedback_email_hint_required = 2131296341;
            
            // aapt resource value: 0x7f090056
            public const int hockeyapp_feedback_failed_text = 2131296342;
            
            // aapt resource value: 0x7f090057
            public const int hockeyapp_feedback_failed_title = 2131296343;
            
            // aapt resource value: 0x7f090058
            public const int hockeyapp_feedback_fetching_feedback_text = 2131296344;
            
            // aapt resource value: 0x7f090059
            public const int hockeyapp_feedback_generic_error = 2131296345;
            
            // aapt resource value: 0x7f09005a
            public const int hockeyapp_feedback_last_updated_text = 2131296346;
            
            // aapt resource value: 0x7f09005b
            public const int hockeyapp_feedback_max_attachments_allowed = 2131296347;
            
            // aapt resource value: 0x7f09005c
            public const int hockeyapp_feedback_message_hint = 2131296348;
            
            // aapt resource value: 0x7f09005d
            public const int hockeyapp_feedback_message_hint_required = 2131296349;
            
            // aapt resource value: 0x7f09005e
            public const int hockeyapp_feedback_name_hint = 2131296350;
            
            // aapt resource value: 0x7f09005f
            public const int hockeyapp_feedback_name_hint_required = 2131296351;
            
            // aapt resource value: 0x7f090060
            public const int hockeyapp_feedback_refresh_button_text = 2131296352;
            
            // aapt resource value: 0x7f090061
            public const int hockeyapp_feedback_response_button_text = 2131296353;
            
            // aapt resource value: 0x7f090062
            public const int hockeyapp_feedback_select_file = 2131296354;
            
            // aapt resource value: 0x7f090063
            public const int hockeyapp_feedback_select_picture = 2131296355;
            
            // aapt resource value: 0x7f090064
            public const int hockeyapp_feedback_send_button_text = 2131296356;
            
            // aapt resource value: 0x7f090065
            public const int hockeyapp_feedback_send_generic_error = 2131296357;
            
            // aapt resource value: 0x7f090066
            public const int hockeyapp_feedback_send_network_error = 2131296358;
            
            // aapt resource value: 0x7f090067
            public const int hockeyapp_feedback_sending_feedback_text = 2131296359;
            
            // aapt resource value: 0x7f090068
            public const int hockeyapp_feedback_sent_toast = 2131296360;
            
            // aapt resource value: 0x7f090069
            public const int hockeyapp_feedback_subject_hint = 2131296361;
            
            // aapt resource value: 0x7f09006a
            public const int hockeyapp_feedback_subject_hint_required = 2131296362;
            
            // aapt resource value: 0x7f09006b
            public const int hockeyapp_feedback_title = 2131296363;
            
            // aapt resource value: 0x7f09006c
            public const int hockeyapp_feedback_validate_email_empty = 2131296364;
            
            // aapt resource value: 0x7f09006d
            public const int hockeyapp_feedback_validate_email_error = 2131296365;
            
            // aapt resource value: 0x7f09006e
            public const int hockeyapp_feedback_validate_name_error = 2131296366;
            
            // aapt resource value: 0x7f09006f
            public const int hockeyapp_feedback_validate_subject_error = 2131296367;
            
            // aapt resource value: 0x7f090070
            public const int hockeyapp_feedback_validate_text_error = 2131296368;
            
            // aapt resource value: 0x7f090071
            public const int hockeyapp_login_email_hint = 2131296369;
            
            // aapt resource value: 0x7f090072
            public const int hockeyapp_login_email_hint_required = 2131296370;
            
            // aapt resource value: 0x7f090073
            public const int hockeyapp_login_headline_text = 2131296371;
            
            // aapt resource value: 0x7f090074
            public const int hockeyapp_login_headline_text_email_only = 2131296372;
            
            // aapt resource value: 0x7f090075
            public const int hockeyapp_login_login_button_text = 2131296373;
            
            // aapt resource value: 0x7f090076
            public const int hockeyapp_login_missing_credentials_toast = 2131296374;
            
            // aapt resource value: 0x7f090077
            public const int hockeyapp_login_password_hint = 2131296375;
            
            // aapt resource value: 0x7f090078
            public const int hockeyapp_login_password_hint_required = 2131296376;
            
            // aapt resource value: 0x7f090079
            public const int hockeyapp_paint_dialog_message = 2131296377;
            
            // aapt resource value: 0x7f09007a
            public const int hockeyapp_paint_dialog_negative_button = 2131296378;
            
            // aapt resource value: 0x7f09007b
            public const int hockeyapp_paint_dialog_neutral_button = 2131296379;
            
            // aapt resource value: 0x7f09007c
            public const int hockeyapp_paint_dialog_positive_button = 2131296380;
            
            // aapt resource value: 0x7f09007d
            public const int hockeyapp_paint_indicator_toast = 2131296381;
            
            // aapt resource value: 0x7f09007e
            public const int hockeyapp_paint_menu_clear = 2131296382;
            
            // aapt resource value: 0x7f09007f
            public const int hockeyapp_paint_menu_save = 2131296383;
            
            // aapt resource value: 0x7f090080
            public const int hockeyapp_paint_menu_undo = 2131296384;
            
            // aapt resource value: 0x7f090081
            public const int hockeyapp_permission_dialog_negative_button = 2131296385;
            
            // aapt resource value: 0x7f090082
            public const int hockeyapp_permission_dialog_positive_button = 2131296386;
            
            // aapt resource value: 0x7f090083
            public const int hockeyapp_permission_update_message = 2131296387;
            
            // aapt resource value: 0x7f090084
            public const int hockeyapp_permission_update_title = 2131296388;
            
            // aapt resource value: 0x7f090085
            public const int hockeyapp_update_button = 2131296389;
            
            // aapt resource value: 0x7f090086
            public const int hockeyapp_update_dialog_message = 2131296390;
            
            // aapt resource value: 0x7f090087
            public const int hockeyapp_update_dialog_negative_button = 2131296391;
            
            // aapt resource value: 0x7f090088
            public const int hockeyapp_update_dialog_positive_button = 2131296392;
            
            // aapt resource value: 0x7f090089
            public const int hockeyapp_update_dialog_title = 2131296393;
            
            // aapt resource value: 0x7f09008a
            public const int hockeyapp_update_mandatory_toast = 2131296394;
            
            // aapt resource value: 0x7f09008b
            public const int hockeyapp_update_version_details_label = 2131296395;
            
            // aapt resource value: 0x7f09009c
            public const int hour_picker_description = 2131296412;
            
            // aapt resource value: 0x7f09009d
            public const int hours_label = 2131296413;
            
            // aapt resource value: 0x7f09009e
            public const int hours_label_description = 2131296414;
            
            // aapt resource value: 0x7f09009f
            public const int item_is_selected = 2131296415;
            
            // aapt resource value: 0x7f090164
            public const int label_decalcify = 2131296612;
            
            // aapt resource value: 0x7f09011b
            public const int label_estimated = 2131296539;
            
            // aapt resource value: 0x7f09003a
            public const int library_name = 2131296314;
            
            // aapt resource value: 0x7f0900e0
            public const int login_signup_hint_birthdate = 2131296480;
            
            // aapt resource value: 0x7f0900dd
            public const int login_signup_hint_confirmpassword = 2131296477;
            
            // aapt resource value: 0x7f0900db
            public const int login_signup_hint_email = 2131296475;
            
            // aapt resource value: 0x7f0900de
            public const int login_signup_hint_name = 2131296478;
            
            // aapt resource value: 0x7f0900dc
            public const int login_signup_hint_password = 2131296476;
            
            // aapt resource value: 0x7f0900e2
            public const int login_signup_hint_serial = 2131296482;
            
            // aapt resource value: 0x7f0900df
            public const int login_signup_hint_surname = 2131296479;
            
            // aapt resource value: 0x7f0900da
            public const int login_signup_hint_username = 2131296474;
            
            // aapt resource value: 0x7f0900e4
            public const int login_signup_info = 2131296484;
            
            // aapt resource value: 0x7f0900d5
            public const int login_signup_login_button = 2131296469;
            
            // aapt resource value: 0x7f0900d9
            public const int login_signup_loyalty = 2131296473;
            
            // aapt resource value: 0x7f0900d8
            public const int login_signup_newsletter = 2131296472;
            
            // aapt resource value: 0x7f0900e3
            public const int login_signup_or = 2131296483;
            
            // aapt resource value: 0x7f0900e1
            public const int login_signup_prompt_country = 2131296481;
            
            // aapt resource value: 0x7f0900d6
            public const int login_signup_signup_button = 2131296470;
            
            // aapt resource value: 0x7f0900e5
            public const int login_signup_term_a = 2131296485;
            
            // aapt resource value: 0x7f0900e6
            public const int login_signup_term_b = 2131296486;
            
            // aapt resource value: 0x7f0900d7
            public const int login_signup_termofservice = 2131296471;
            
            // aapt resource value: 0x7f0900d4
            public const int login_skip = 2131296468;
            
            // aapt resource value: 0x7f090121
            public const int lorem_ipsum = 2131296545;
            
            // aapt resource value: 0x7f0900e8
            public const int loyalty_objective_status_obtained = 2131296488;
            
            // aapt resource value: 0x7f0900e9
            public const int loyalty_objective_status_tocomplete = 2131296489;
            
            // aapt resource value: 0x7f0900ea
            public const int loyalty_objective_status_tounlock = 2131296490;
            
            // aapt resource value: 0x7f0900e7
            public const int loyalty_prompt_categories_list = 2131296487;
            
            // aapt resource value: 0x7f0900a0
            public const int max_error = 2131296416;
            
            // aapt resource value: 0x7f090115
            public const int menu_item_coffee_machine_label = 2131296533;
            
            // aapt resource value: 0x7f090119
            public const int menu_item_login = 2131296537;
            
            // aapt resource value: 0x7f090116
            public const int menu_item_loyalty_label = 2131296534;
            
            // aapt resource value: 0x7f090117
            public const int menu_item_me_label = 2131296535;
            
            // aapt resource value: 0x7f090114
            public const int menu_item_recipes_label = 2131296532;
            
            // aapt resource value: 0x7f090118
            public const int menu_item_settings_label = 2131296536;
            
            // aapt resource value: 0x7f09011a
            public const int menu_item_signup = 2131296538;
            
            // aapt resource value: 0x7f090113
            public const int menu_item_stream_label = 2131296531;
            
            // aapt resource value: 0x7f0900a1
            public const int min_error = 2131296417;
            
            // aapt resource value: 0x7f0900a2
            public const int min_max_error = 2131296418;
            
            // aapt resource value: 0x7f0900a3
            public const int minute_picker_description = 2131296419;
            
            // aapt resource value: 0x7f0900a4
            public const int minutes_label = 2131296420;
            
            // aapt resource value: 0x7f0900a5
            public const int minutes_label_description = 2131296421;
            
            // aapt resource value: 0x7f0900a6
            public const int month_c = 2131296422;
            
            // aapt resource value: 0x7f0900a7
            public const int monthly = 2131296423;
            
            // aapt resource value: 0x7f0900a8
            public const int no_results_found = 2131296424;
            
            // aapt resource value: 0x7f0900a9
            public const int number_delete = 2131296425;
            
            // aapt resource value: 0x7f0900aa
            public const int number_picker_minus_label = 2131296426;
            
            // aapt resource value: 0x7f0900ab
            public const int number_picker_plus_minus = 2131296427;
            
            // aapt resource value: 0x7f0900ac
            public const int number_picker_seperator = 2131296428;
            
            // aapt resource value: 0x7f0900ad
            public const int numbers_radius_multiplier_inner = 2131296429;
            
            // aapt resource value: 0x7f0900ae
            public const int numbers_radius_multiplier_normal = 2131296430;
            
            // aapt resource value: 0x7f0900af
            public const int numbers_radius_multiplier_outer = 2131296431;
            
            // aapt resource value: 0x7f0900b0
            public const int palestine_display_name = 2131296432;
            
            // aapt resource value: 0x7f090014
            public const int password_toggle_content_description = 2131296276;
            
            // aapt resource value: 0x7f090015
            public const int path_password_eye = 2131296277;
            
            // aapt resource value: 0x7f090016
            public const int path_password_eye_mask_strike_through = 2131296278;
            
            // aapt resource value: 0x7f090017
            public const int path_password_eye_mask_visible = 2131296279;
            
            // aapt resource value: 0x7f090018
            public const int path_password_strike_through = 2131296280;
            
            // aapt resource value: 0x7f0900b1
            public const int picker_cancel = 2131296433;
            
            // aapt resource value: 0x7f0900b2
            public const int picker_set = 2131296434;
            
            // aapt resource value: 0x7f0900b3
            public const int radial_numbers_typeface = 2131296435;
            
            // aapt resource value: 0x7f09015b
            public const int recipe_edit_brew = 2131296603;
            
            // aapt resource value: 0x7f090159
            public const int recipe_edit_customize = 2131296601;
            
            // aapt resource value: 0x7f090157
            public const int recipe_edit_how_to_prepare = 2131296599;
            
            // aapt resource value: 0x7f090158
            public const int recipe_edit_insert_capsule = 2131296600;
            
            // aapt resource value: 0x7f09015a
            public const int recipe_edit_save = 2131296602;
            
            // aapt resource value: 0x7f090120
            public const int recipe_feed_title_howto = 2131296544;
            
            // aapt resource value: 0x7f09011f
            public const int recipe_feed_title_ingred = 2131296543;
            
            // aapt resource value: 0x7f0900f9
            public const int recipes_scheduled_alarm_info = 2131296505;
            
            // aapt resource value: 0x7f0900f8
            public const int recipes_scheduled_alarm_title = 2131296504;
            
            // aapt resource value: 0x7f0900f6
            public const int recipes_scheduled_item_cancel = 2131296502;
            
            // aapt resource value: 0x7f0900f7
            public const int recipes_scheduled_item_delete = 2131296503;
            
            // aapt resource value: 0x7f0900f5
            public const int recipes_scheduled_item_delete_question = 2131296501;
            
            // aapt resource value: 0x7f0900ec
            public const int recipes_scheduled_item_everyday = 2131296492;
            
            // aapt resource value: 0x7f0900f2
            public const int recipes_scheduled_item_fri = 2131296498;
            
            // aapt resource value: 0x7f0900ee
            public const int recipes_scheduled_item_mon = 2131296494;
            
            // aapt resource value: 0x7f0900eb
            public const int recipes_scheduled_item_repeat = 2131296491;
            
            // aapt resource value: 0x7f0900f3
            public const int recipes_scheduled_item_sat = 2131296499;
            
            // aapt resource value: 0x7f0900f4
            public const int recipes_scheduled_item_sun = 2131296500;
            
            // aapt resource value: 0x7f0900f1
            public const int recipes_scheduled_item_thu = 2131296497;
            
            // aapt resource value: 0x7f0900ef
            public const int recipes_scheduled_item_tue = 2131296495;
            
            // aapt resource value: 0x7f0900f0
            public const int recipes_scheduled_item_wed = 2131296496;
            
            // aapt resource value: 0x7f0900ed
            public const int recipes_scheduled_item_weekend = 2131296493;
            
            // aapt resource value: 0x7f0900b4
            public const int recurrence_end_continously = 2131296436;
            
            // aapt resource value: 0x7f0900b5
            public const int recurrence_end_count_label = 2131296437;
            
            // aapt resource value: 0x7f0900b6
            public const int recurrence_end_date = 2131296438;
            
            // aapt resource value: 0x7f0900b7
            public const int recurrence_end_date_label = 2131296439;
            
            // aapt resource value: 0x7f0900b8
            public const int recurrence_month_pattern_by_day = 2131296440;
            
            // aapt resource value: 0x7f0900b9
            public const int sans_serif = 2131296441;
            
            // aapt resource value: 0x7f0900ba
            public const int save_label = 2131296442;
            
            // aapt resource value: 0x7f09015d
            public const int schedule_time_back = 2131296605;
            
            // aapt resource value: 0x7f09015c
            public const int schedule_time_save = 2131296604;
            
            // aapt resource value: 0x7f090175
            public const int scheduled_item_repeateveryweek = 2131296629;
            
            // aapt resource value: 0x7f090174
            public const int scheduled_item_selectdays = 2131296628;
            
            // aapt resource value: 0x7f090173
            public const int scheduled_item_settime = 2131296627;
            
            // aapt resource value: 0x7f09002c
            public const int search_menu_title = 2131296300;
            
            // aapt resource value: 0x7f0900bb
            public const int searchview_description_clear = 2131296443;
            
            // aapt resource value: 0x7f0900bc
            public const int seconds_label = 2131296444;
            
            // aapt resource value: 0x7f0900bd
            public const int seconds_label_description = 2131296445;
            
            // aapt resource value: 0x7f0900be
            public const int select_day = 2131296446;
            
            // aapt resource value: 0x7f0900bf
            public const int select_hours = 2131296447;
            
            // aapt resource value: 0x7f0900c0
            public const int select_minutes = 2131296448;
            
            // aapt resource value: 0x7f0900c1
            public const int select_year = 2131296449;
            
            // aapt resource value: 0x7f0900c2
            public const int selection_radius_multiplier = 2131296450;
            
            // aapt resource value: 0x7f09002d
            public const int status_bar_notification_info_overflow = 2131296301;
            
            // aapt resource value: 0x7f09011e
            public const int subscribe_news = 2131296542;
            
            // aapt resource value: 0x7f090123
            public const int suggestionLabel = 2131296547;
            
            // aapt resource value: 0x7f0900d0
            public const int switch_off = 2131296464;
            
            // aapt resource value: 0x7f0900d1
            public const int switch_on = 2131296465;
            
            // aapt resource value: 0x7f09015f
            public const int tab_customized = 2131296607;
            
            // aapt resource value: 0x7f090160
            public const int tab_scheduled = 2131296608;
            
            // aapt resource value: 0x7f09015e
            public const int tab_standard = 2131296606;
            
            // aapt resource value: 0x7f09011d
            public const int term_service = 2131296541;
            
            // aapt resource value: 0x7f0900c3
            public const int text_size_multiplier_inner = 2131296451;
            
            // aapt resource value: 0x7f0900c4
            public const int text_size_multiplier_normal = 2131296452;
            
            // aapt resource value: 0x7f0900c5
            public const int text_size_multiplier_outer = 2131296453;
            
            // aapt resource value: 0x7f0900c6
            public const int time_picker_00_label = 2131296454;
            
            // aapt resource value: 0x7f0900c7
            public const int time_picker_30_label = 2131296455;
            
            // aapt resource value: 0x7f0900c8
            public const int time_picker_ampm_label = 2131296456;
            
            // aapt resource value: 0x7f0900c9
            public const int time_picker_time_seperator = 2131296457;
            
            // aapt resource value: 0x7f0900ca
            public const int time_placeholder = 2131296458;
            
            // aapt resource value: 0x7f0900cb
            public const int time_separator = 2131296459;
            
            // aapt resource value: 0x7f0900cc
            public const int timer_delete = 2131296460;
            
            // aapt resource value: 0x7f09011c
            public const int titleBrewing = 2131296540;
            
            // aapt resource value: 0x7f0900fa
            public const int title_activity_main = 2131296506;
            
            // aapt resource value: 0x7f090167
            public const int walkthrough_go = 2131296615;
            
            // aapt resource value: 0x7f090166
            public const int walkthrough_skip = 2131296614;
            
            // aapt resource value: 0x7f0900cd
            public const int year_c = 2131296461;
            
            // aapt resource value: 0x7f0900ce
            public const int year_picker_description = 2131296462;
            
            // aapt resource value: 0x7f0900cf
            public const int yearly_plain = 2131296463;
            
            /// <summary>
            /// The runtime calls this static constructor once, before the first use of any
            /// non-const static member of String and before any instance is created. It asks
            /// Android.Runtime.ResourceIdManager to run UpdateIdValues, which brings resource id
            /// fields into line with the ids the application package was finally built with. The
            /// fields in this class are const, so C# copies each value into every call site at
            /// compile time, and reading one never triggers this constructor. A caller that reads
            /// String.Brewed gets 2131296559 straight from its own compiled code. Each value
            /// follows the Android layout 0xPPTTEEEE, with package 0x7f, type 0x09 and an entry
            /// index. For example, 0x7f090144 is 0x7f090000 (2131296256) plus 0x144 (324), which
            /// gives 2131296580, the value of ALL. The hex comment and the decimal literal above
            /// each field must stay equal. Names that differ only in case, such as ALL and All, are
            /// separate resources with separate ids.
            /// </summary>
            static String() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            /// <summary>
            /// The constructor is private and empty, so code outside this class can never create an
            /// instance. String serves only as a container for its id constants and is reached
            /// through the type name, as in Resource.String.OK.
            /// </summary>
            private String() {
            }
        }
    }
}
#pragma warning restore 1591
