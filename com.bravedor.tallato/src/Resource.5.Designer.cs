#pragma warning disable 1591

namespace com.bravedor.tallato {
	
	
	/// <summary>
	///  Resource Designer.
	/// </summary>
	public partial class Resource {
		
		public partial class Id {
			
			static Id() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Integer {
			
			// aapt resource value: 2131361798
			public const int abc_config_activityDefaultDur = 2131361798;
			
			// aapt resource value: 2131361799
			public const int abc_config_activityShortDur = 2131361799;
			
			// aapt resource value: 2131361794
			public const int app_bar_elevation_anim_duration = 2131361794;
			
			// aapt resource value: 2131361795
			public const int bottom_sheet_slide_duration = 2131361795;
			
			// aapt resource value: 2131361800
			public const int cancel_button_image_alpha = 2131361800;
			
			// aapt resource value: 2131361802
			public const int default_circle_indicator_orientation = 2131361802;
			
			// aapt resource value: 2131361803
			public const int default_title_indicator_footer_indicator_style = 2131361803;
			
			// aapt resource value: 2131361804
			public const int default_title_indicator_line_position = 2131361804;
			
			// aapt resource value: 2131361805
			public const int default_underline_indicator_fade_delay = 2131361805;
			
			// aapt resource value: 2131361806
			public const int default_underline_indicator_fade_length = 2131361806;
			
			// aapt resource value: 2131361793
			public const int design_snackbar_text_max_lines = 2131361793;
			
			// aapt resource value: 2131361792
			public const int google_play_services_version = 2131361792;
			
			// aapt resource value: 2131361796
			public const int hide_password_duration = 2131361796;
			
			// aapt resource value: 2131361797
			public const int show_password_duration = 2131361797;
			
			// aapt resource value: 2131361801
			public const int status_bar_notification_info_maxnum = 2131361801;
			
			static Integer() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public partial class Layout {
			
			// aapt resource value: 2130903040
			public const int abc_action_bar_title_item = 2130903040;
			
			// aapt resource value: 2130903041
			public const int abc_action_bar_up_container = 2130903041;
			
			// aapt resource value: 2130903042
			public const int abc_action_bar_view_list_nav_layout = 2130903042;
			
			// aapt resource value: 2130903043
			public const int abc_action_menu_item_layout = 2130903043;
			
			// aapt resource value: 2130903044
			public const int abc_action_menu_layout = 2130903044;
			
			// aapt resource value: 2130903045
			public const int abc_action_mode_bar = 2130903045;
			
			// aapt resource value: 2130903046
			public const int abc_action_mode_close_item_material = 2130903046;
			
			// aapt resource value: 2130903047
			public const int abc_activity_chooser_view = 2130903047;
			
			// aapt resource value: 2130903048
			public const int abc_activity_chooser_view_list_item = 2130903048;
			
			// aapt resource value: 2130903049
			public const int abc_alert_dialog_button_bar_material = 2130903049;
			
			// aapt resource value: 2130903050
			public const int abc_alert_dialog_material = 2130903050;
			
			// aapt resource value: 2130903051
			public const int abc_alert_dialog_title_material = 2130903051;
			
			// aapt resource value: 2130903052
			public const int abc_dialog_title_material = 2130903052;
			
			// aapt resource value: 2130903053
			public const int abc_expanded_menu_layout = 2130903053;
			
			// aapt resource value: 2130903054
			public const int abc_list_menu_item_checkbox = 2130903054;
			
			// aapt resource value: 2130903055
			public const int abc_list_menu_item_icon = 2130903055;
			
			// aapt resource value: 2130903056
			public const int abc_list_menu_item_layout = 2130903056;
			
			// aapt resource value: 2130903057
			public const int abc_list_menu_item_radio = 2130903057;
			
			// aapt resource value: 2130903058
			public const int abc_popup_menu_header_item_layout = 2130903058;
			
			// aapt resource value: 2130903059
			public const int abc_popup_menu_item_layout = 2130903059;
			
			// aapt resource value: 2130903060
			public const int abc_screen_content_include = 2130903060;
			
			// aapt resource value: 2130903061
			public const int abc_screen_simple = 2130903061;
			
			// aapt resource value: 2130903062
			public const int abc_screen_simple_overlay_action_mode = 2130903062;
			
			// aapt resource value: 2130903063
			public const int abc_screen_toolbar = 2130903063;
			
			// aapt resource value: 2130903064
			public const int abc_search_dropdown_item_icons_2line = 2130903064;
			
			// aapt resource value: 2130903065
			public const int abc_search_view = 2130903065;
			
			// aapt resource value: 2130903066
			public const int abc_select_dialog_material = 2130903066;
			
			// aapt resource value: 2130903067
			public const int BluetoothWarning = 2130903067;
			
			// aapt resource value: 2130903068
			public const int brewing_animate = 2130903068;
			
			// aapt resource value: 2130903069
			public const int calendar_date_picker_dialog = 2130903069;
			
			// aapt resource value: 2130903070
			public const int calendar_date_picker_done_button = 2130903070;
			
			// aapt resource value: 2130903071
			public const int calendar_date_picker_header_view = 2130903071;
			
			// aapt resource value: 2130903072
			public const int calendar_date_picker_selected_date = 2130903072;
			
			// aapt resource value: 2130903073
			public const int calendar_date_picker_view_animator = 2130903073;
			
			// aapt resource value: 2130903074
			public const int calendar_year_label_text_view = 2130903074;
			
			// aapt resource value: 2130903075
			public const int capsule_detail = 2130903075;
			
			// aapt resource value: 2130903076
			public const int capsule_radar = 2130903076;
			
			// aapt resource value: 2130903077
			public const int chart = 2130903077;
			
			// aapt resource value: 2130903078
			public const int chart_x_item = 2130903078;
			
			// aapt resource value: 2130903079
			public const int chart_y_grid_item = 2130903079;
			
			// aapt resource value: 2130903080
			public const int chart_y_item = 2130903080;
			
			// aapt resource value: 2130903081
			public const int connect_machine = 2130903081;
			
			// aapt resource value: 2130903082
			public const int connect_machine_actions = 2130903082;
			
			// aapt resource value: 2130903083
			public const int connect_machine_choose_machine = 2130903083;
			
			// aapt resource value: 2130903084
			public const int connect_machine_choose_machine_footer = 2130903084;
			
			// aapt resource value: 2130903085
			public const int connect_machine_choose_machine_header = 2130903085;
			
			// aapt resource value: 2130903086
			public const int connect_machine_choose_machine_item = 2130903086;
			
			// aapt resource value: 2130903087
			public const int connect_machine_connected = 2130903087;
			
			// aapt resource value: 2130903088
			public const int connect_machine_decalcify = 2130903088;
			
			// aapt resource value: 2130903089
			public const int connect_machine_frame_bluetooth = 2130903089;
			
			// aapt resource value: 2130903090
			public const int connect_machine_frame_skip_connection = 2130903090;
			
			// aapt resource value: 2130903091
			public const int connect_machine_not_connected = 2130903091;
			
			// aapt resource value: 2130903092
			public const int date_picker_dialog = 2130903092;
			
			// aapt resource value: 2130903093
			public const int date_picker_view = 2130903093;
			
			// aapt resource value: 2130903094
			public const int Descaling = 2130903094;
			
			// aapt resource value: 2130903095
			public const int DescalingPage = 2130903095;
			
			// aapt resource value: 2130903096
			public const int design_bottom_navigation_item = 2130903096;
			
			// aapt resource value: 2130903097
			public const int design_bottom_sheet_dialog = 2130903097;
			
			// aapt resource value: 2130903098
			public const int design_layout_snackbar = 2130903098;
			
			// aapt resource value: 2130903099
			public const int design_layout_snackbar_include = 2130903099;
			
			// aapt resource value: 2130903100
			public const int design_layout_tab_icon = 2130903100;
			
			// aapt resource value: 2130903101
			public const int design_layout_tab_text = 2130903101;
			
			// aapt resource value: 2130903102
			public const int design_menu_item_action_area = 2130903102;
			
			// aapt resource value: 2130903103
			public const int design_navigation_item = 2130903103;
			
			// aapt resource value: 2130903104
			public const int design_navigation_item_header = 2130903104;
			
			// aapt resource value: 2130903105
			public const int design_navigation_item_separator = 2130903105;
			
			// aapt resource value: 2130903106
			public const int design_navigation_item_subheader = 2130903106;
			
			// aapt resource value: 2130903107
			public const int design_navigation_menu = 2130903107;
			
			// aapt resource value: 2130903108
			public const int design_navigation_menu_item = 2130903108;
			
			// aapt resource value: 2130903109
			public const int design_text_input_password_icon = 2130903109;
			
			// aapt resource value: 2130903110
			public const int dialog_confirm = 2130903110;
			
			// aapt resource value: 2130903111
			public const int dialog_descaling = 2130903111;
			
			// aapt resource value: 2130903112
			public const int dialog_info = 2130903112;
			
			// aapt resource value: 2130903113
			public const int DialogBrewing = 2130903113;
			
			// aapt resource value: 2130903114
			public const int DialogWithNavigationBar = 2130903114;
			
			// aapt resource value: 2130903115
			public const int DRSCreateLocation = 2130903115;
			
			// aapt resource value: 2130903116
			public const int DRSCreateLocationWithHints = 2130903116;
			
			// aapt resource value: 2130903117
			public const int DRSCreateLocationWithHintsListItem = 2130903117;
			
			// aapt resource value: 2130903118
			public const int DRSDialogSelectLocation = 2130903118;
			
			// aapt resource value: 2130903119
			public const int DRSDialogSelectLocationListItem = 2130903119;
			
			// aapt resource value: 2130903120
			public const int DRSLastOrderDeleted = 2130903120;
			
			// aapt resource value: 2130903121
			public const int DRSLocationDashboard = 2130903121;
			
			// aapt resource value: 2130903122
			public const int DRSLocationDashboardMyMachines = 2130903122;
			
			// aapt resource value: 2130903123
			public const int DRSLocationDashboardMyMachinesListItem = 2130903123;
			
			// aapt resource value: 2130903124
			public const int DRSLocationDashboardMyOrder = 2130903124;
			
			// aapt resource value: 2130903125
			public const int DRSLocationDashboardMyPlace = 2130903125;
			
			// aapt resource value: 2130903126
			public const int DRSLocationDashboardMySettings = 2130903126;
			
			// aapt resource value: 2130903127
			public const int DRSMachineTriggeredNoLocation = 2130903127;
			
			// aapt resource value: 2130903128
			public const int DRSPreregisteredRenameLocation = 2130903128;
			
			// aapt resource value: 2130903129
			public const int DRSPreregisteredSecondMachineLocation = 2130903129;
			
			// aapt resource value: 2130903130
			public const int DRSReplenishment = 2130903130;
			
			// aapt resource value: 2130903131
			public const int DRSReplenishmentListItem = 2130903131;
			
			// aapt resource value: 2130903132
			public const int DRSReplenishmentWebView = 2130903132;
			
			// aapt resource value: 2130903133
			public const int DRSSelectDRS = 2130903133;
			
			// aapt resource value: 2130903134
			public const int DRSSelectDRSListItem = 2130903134;
			
			// aapt resource value: 2130903135
			public const int DRSSetStockListItem = 2130903135;
			
			// aapt resource value: 2130903136
			public const int DRSSetStockView = 2130903136;
			
			// aapt resource value: 2130903137
			public const int DRSStockView = 2130903137;
			
			// aapt resource value: 2130903138
			public const int Edit = 2130903138;
			
			// aapt resource value: 2130903139
			public const int edit_simple_text = 2130903139;
			
			// aapt resource value: 2130903140
			public const int empty_time_zone_item = 2130903140;
			
			// aapt resource value: 2130903141
			public const int error_overlay_frame = 2130903141;
			
			// aapt resource value: 2130903142
			public const int ErrorOverlay = 2130903142;
			
			// aapt resource value: 2130903143
			public const int expiration_picker_dialog = 2130903143;
			
			// aapt resource value: 2130903144
			public const int expiration_picker_view = 2130903144;
			
			// aapt resource value: 2130903145
			public const int hms_picker_dialog = 2130903145;
			
			// aapt resource value: 2130903146
			public const int hms_picker_view = 2130903146;
			
			// aapt resource value: 2130903147
			public const int hockeyapp_activity_expiry_info = 2130903147;
			
			// aapt resource value: 2130903148
			public const int hockeyapp_activity_feedback = 2130903148;
			
			// aapt resource value: 2130903149
			public const int hockeyapp_activity_login = 2130903149;
			
			// aapt resource value: 2130903150
			public const int hockeyapp_activity_update = 2130903150;
			
			// aapt resource value: 2130903151
			public const int hockeyapp_fragment_update = 2130903151;
			
			// aapt resource value: 2130903152
			public const int hockeyapp_view_feedback_message = 2130903152;
			
			// aapt resource value: 2130903153
			public const int Inspiring = 2130903153;
			
			// aapt resource value: 2130903154
			public const int keyboard = 2130903154;
			
			// aapt resource value: 2130903155
			public const int keyboard_right_drawable = 2130903155;
			
			// aapt resource value: 2130903156
			public const int keyboard_right_drawable_with_header = 2130903156;
			
			// aapt resource value: 2130903157
			public const int keyboard_text = 2130903157;
			
			// aapt resource value: 2130903158
			public const int keyboard_text_with_header = 2130903158;
			
			// aapt resource value: 2130903159
			public const int keyboard_with_header = 2130903159;
			
			// aapt resource value: 2130903160
			public const int Login = 2130903160;
			
			// aapt resource value: 2130903161
			public const int login_frame_warning = 2130903161;
			
			// aapt resource value: 2130903162
			public const int login_tab_login = 2130903162;
			
			// aapt resource value: 2130903163
			public const int login_tab_signup = 2130903163;
			
			// aapt resource value: 2130903164
			public const int login_tab_signup_detail = 2130903164;
			
			// aapt resource value: 2130903165
			public const int LoginSignup = 2130903165;
			
			// aapt resource value: 2130903166
			public const int LoginWarning = 2130903166;
			
			// aapt resource value: 2130903167
			public const int MachineAutoConnect = 2130903167;
			
			// aapt resource value: 2130903168
			public const int Machines = 2130903168;
			
			// aapt resource value: 2130903169
			public const int MachineSearching = 2130903169;
			
			// aapt resource value: 2130903170
			public const int MachinesItem = 2130903170;
			
			// aapt resource value: 2130903171
			public const int Main = 2130903171;
			
			// aapt resource value: 2130903172
			public const int me_my_cups = 2130903172;
			
			// aapt resource value: 2130903173
			public const int me_profile = 2130903173;
			
			// aapt resource value: 2130903174
			public const int me_profile_detail = 2130903174;
			
			// aapt resource value: 2130903175
			public const int me_used_resources = 2130903175;
			
			// aapt resource value: 2130903176
			public const int MeContextMenu = 2130903176;
			
			// aapt resource value: 2130903177
			public const int Menu = 2130903177;
			
			// aapt resource value: 2130903178
			public const int MenuDrawer = 2130903178;
			
			// aapt resource value: 2130903179
			public const int MenuDrawerItem = 2130903179;
			
			// aapt resource value: 2130903180
			public const int Message = 2130903180;
			
			// aapt resource value: 2130903181
			public const int MilkSpout = 2130903181;
			
			// aapt resource value: 2130903182
			public const int MilkSpoutPage = 2130903182;
			
			// aapt resource value: 2130903183
			public const int MilkSpoutQuestion = 2130903183;
			
			// aapt resource value: 2130903184
			public const int NavigationBar = 2130903184;
			
			// aapt resource value: 2130903185
			public const int notification_action = 2130903185;
			
			// aapt resource value: 2130903186
			public const int notification_action_tombstone = 2130903186;
			
			// aapt resource value: 2130903187
			public const int notification_media_action = 2130903187;
			
			// aapt resource value: 2130903188
			public const int notification_media_cancel_action = 2130903188;
			
			// aapt resource value: 2130903189
			public const int notification_template_big_media = 2130903189;
			
			// aapt resource value: 2130903190
			public const int notification_template_big_media_custom = 2130903190;
			
			// aapt resource value: 2130903191
			public const int notification_template_big_media_narrow = 2130903191;
			
			// aapt resource value: 2130903192
			public const int notification_template_big_media_narrow_custom = 2130903192;
			
			// aapt resource value: 2130903193
			public const int notification_template_custom_big = 2130903193;
			
			// aapt resource value: 2130903194
			public const int notification_template_icon_group = 2130903194;
			
			// aapt resource value: 2130903195
			public const int notification_template_lines_media = 2130903195;
			
			// aapt resource value: 2130903196
			public const int notification_template_media = 2130903196;
			
			// aapt resource value: 2130903197
			public const int notification_template_media_custom = 2130903197;
			
			// aapt resource value: 2130903198
			public const int notification_template_part_chronometer = 2130903198;
			
			// aapt resource value: 2130903199
			public const int notification_template_part_time = 2130903199;
			
			// aapt resource value: 2130903200
			public const int number_picker_dialog = 2130903200;
			
			// aapt resource value: 2130903201
			public const int number_picker_view = 2130903201;
			
			// aapt resource value: 2130903202
			public const int Pairing = 2130903202;
			
			// aapt resource value: 2130903203
			public const int preference = 2130903203;
			
			// aapt resource value: 2130903204
			public const int preference_widget_switch = 2130903204;
			
			// aapt resource value: 2130903205
			public const int psts_tab = 2130903205;
			
			// aapt resource value: 2130903206
			public const int Question = 2130903206;
			
			// aapt resource value: 2130903207
			public const int quick_brew = 2130903207;
			
			// aapt resource value: 2130903208
			public const int radial_time_header_label = 2130903208;
			
			// aapt resource value: 2130903209
			public const int radial_time_header_label_custom = 2130903209;
			
			// aapt resource value: 2130903210
			public const int radial_time_picker_dialog = 2130903210;
			
			// aapt resource value: 2130903211
			public const int radial_time_picker_dialog_custom = 2130903211;
			
			// aapt resource value: 2130903212
			public const int Recipe = 2130903212;
			
			// aapt resource value: 2130903213
			public const int recipe_detail_from_feed = 2130903213;
			
			// aapt resource value: 2130903214
			public const int recipe_details = 2130903214;
			
			// aapt resource value: 2130903215
			public const int recipe_details_capsule = 2130903215;
			
			// aapt resource value: 2130903216
			public const int recipe_edit_coffee_quantity = 2130903216;
			
			// aapt resource value: 2130903217
			public const int recipe_edit_coffee_temperature = 2130903217;
			
			// aapt resource value: 2130903218
			public const int recipe_edit_measure_item = 2130903218;
			
			// aapt resource value: 2130903219
			public const int recipe_edit_milk_quantity = 2130903219;
			
			// aapt resource value: 2130903220
			public const int recipe_edit_water_quantity = 2130903220;
			
			// aapt resource value: 2130903221
			public const int recipe_feed_detail = 2130903221;
			
			// aapt resource value: 2130903222
			public const int recipe_feed_detail_item = 2130903222;
			
			// aapt resource value: 2130903223
			public const int recipe_feed_details_card_item = 2130903223;
			
			// aapt resource value: 2130903224
			public const int recipe_feed_details_last_item = 2130903224;
			
			// aapt resource value: 2130903225
			public const int recipe_feed_list_detail = 2130903225;
			
			// aapt resource value: 2130903226
			public const int recipe_feed_more_detail = 2130903226;
			
			// aapt resource value: 2130903227
			public const int recipe_item_brew = 2130903227;
			
			// aapt resource value: 2130903228
			public const int recipe_item_detail_layout = 2130903228;
			
			// aapt resource value: 2130903229
			public const int recipe_item_layout = 2130903229;
			
			// aapt resource value: 2130903230
			public const int recipe_item_main_layout = 2130903230;
			
			// aapt resource value: 2130903231
			public const int recipe_item_quick_actions = 2130903231;
			
			// aapt resource value: 2130903232
			public const int recipe_item_swipable_action = 2130903232;
			
			// aapt resource value: 2130903233
			public const int recipe_item_swipable_layout = 2130903233;
			
			// aapt resource value: 2130903234
			public const int recipe_item_swipe_actions = 2130903234;
			
			// aapt resource value: 2130903235
			public const int recipe_more_detail_item = 2130903235;
			
			// aapt resource value: 2130903236
			public const int RecipeFeed = 2130903236;
			
			// aapt resource value: 2130903237
			public const int RecipeFeedCardItem = 2130903237;
			
			// aapt resource value: 2130903238
			public const int RecipeFeedHeaderItem = 2130903238;
			
			// aapt resource value: 2130903239
			public const int recipes_edit_cell = 2130903239;
			
			// aapt resource value: 2130903240
			public const int recipes_list = 2130903240;
			
			// aapt resource value: 2130903241
			public const int recipes_main_window = 2130903241;
			
			// aapt resource value: 2130903242
			public const int RecipesContextMenu = 2130903242;
			
			// aapt resource value: 2130903243
			public const int RecipeSearchList = 2130903243;
			
			// aapt resource value: 2130903244
			public const int RecipeSearchListItem = 2130903244;
			
			// aapt resource value: 2130903245
			public const int RecipesItems = 2130903245;
			
			// aapt resource value: 2130903246
			public const int RecipesScheduled = 2130903246;
			
			// aapt resource value: 2130903247
			public const int RecipesScheduledAlarm = 2130903247;
			
			// aapt resource value: 2130903248
			public const int RecipesScheduledItem = 2130903248;
			
			// aapt resource value: 2130903249
			public const int RecipesScheduledItemPicker = 2130903249;
			
			// aapt resource value: 2130903250
			public const int recurrencepicker = 2130903250;
			
			// aapt resource value: 2130903251
			public const int recurrencepicker_end_text = 2130903251;
			
			// aapt resource value: 2130903252
			public const int recurrencepicker_freq_item = 2130903252;
			
			// aapt resource value: 2130903253
			public const int select_dialog_item_material = 2130903253;
			
			// aapt resource value: 2130903254
			public const int select_dialog_multichoice_material = 2130903254;
			
			// aapt resource value: 2130903255
			public const int select_dialog_singlechoice_material = 2130903255;
			
			// aapt resource value: 2130903256
			public const int splash_screen = 2130903256;
			
			// aapt resource value: 2130903257
			public const int SplashScreen = 2130903257;
			
			// aapt resource value: 2130903258
			public const int Stream = 2130903258;
			
			// aapt resource value: 2130903259
			public const int StreamListViewItem = 2130903259;
			
			// aapt resource value: 2130903260
			public const int StreamListViewPagerItem = 2130903260;
			
			// aapt resource value: 2130903261
			public const int StreamNews = 2130903261;
			
			// aapt resource value: 2130903262
			public const int StreamRecipeItem = 2130903262;
			
			// aapt resource value: 2130903263
			public const int support_simple_spinner_dropdown_item = 2130903263;
			
			// aapt resource value: 2130903264
			public const int tab_custom_strip = 2130903264;
			
			// aapt resource value: 2130903265
			public const int TabRecipesLayout = 2130903265;
			
			// aapt resource value: 2130903266
			public const int terms_and_conditions = 2130903266;
			
			// aapt resource value: 2130903267
			public const int TestLayout = 2130903267;
			
			// aapt resource value: 2130903268
			public const int three_keys_view = 2130903268;
			
			// aapt resource value: 2130903269
			public const int three_keys_view_leftright = 2130903269;
			
			// aapt resource value: 2130903270
			public const int three_keys_view_right_drawable = 2130903270;
			
			// aapt resource value: 2130903271
			public const int three_keys_view_text = 2130903271;
			
			// aapt resource value: 2130903272
			public const int time_picker_dialog = 2130903272;
			
			// aapt resource value: 2130903273
			public const int time_picker_view = 2130903273;
			
			// aapt resource value: 2130903274
			public const int time_zone_filter_item = 2130903274;
			
			// aapt resource value: 2130903275
			public const int time_zone_item = 2130903275;
			
			// aapt resource value: 2130903276
			public const int timezonepickerview = 2130903276;
			
			// aapt resource value: 2130903277
			public const int toolbar = 2130903277;
			
			// aapt resource value: 2130903278
			public const int toolbar_spinner_item_actionbar = 2130903278;
			
			// aapt resource value: 2130903279
			public const int toolbar_spinner_item_dropdown = 2130903279;
			
			// aapt resource value: 2130903280
			public const int troubleshooting = 2130903280;
			
			// aapt resource value: 2130903281
			public const int troubleshooting_item = 2130903281;
			
			// aapt resource value: 2130903282
			public const int troubleshooting_question_detail = 2130903282;
			
			// aapt resource value: 2130903283
			public const int troubleshooting_question_detail_item = 2130903283;
			
			// aapt resource value: 2130903284
			public const int Walkthrough = 2130903284;
			
			// aapt resource value: 2130903285
			public const int WebView = 2130903285;
			
			// aapt resource value: 2130903286
			public const int webview_test = 2130903286;
			
			static Layout() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class Plurals {
			
			// aapt resource value: 2131623936
			public const int daily = 2131623936;
			
			// aapt resource value: 2131623937
			public const int endByCount = 2131623937;
			
			// aapt resource value: 2131623938
			public const int recurrence_end_count = 2131623938;
			
			// aapt resource value: 2131623939
			public const int recurrence_interval_daily = 2131623939;
			
			// aapt resource value: 2131623940
			public const int recurrence_interval_monthly = 2131623940;
			
			// aapt resource value: 2131623941
			public const int recurrence_interval_weekly = 2131623941;
			
			// aapt resource value: 2131623942
			public const int recurrence_interval_yearly = 2131623942;
			
			// aapt resource value: 2131623943
			public const int weekly = 2131623943;
			
			static Plurals() {
				Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Plurals() {
			}
		}
	}
}

#pragma warning restore 1591
