#pragma warning disable 1591

namespace com.bravedor.tallato {
    
    
    public partial class Resource {
        
        public partial class Color {
            
            // aapt resource value: 0x7f0700bf
            public const int DisabledButtonBg = 2131165375;
            
            // aapt resource value: 0x7f0700be
            public const int DisabledButtonLabel = 2131165374;
            
            // aapt resource value: 0x7f0700bd
            public const int GreyButtonBg = 2131165373;
            
            // aapt resource value: 0x7f0700bc
            public const int GreyButtonLabel = 2131165372;
            
            // aapt resource value: 0x7f07009d
            public const int BravedorRed = 2131165341;
            
            // aapt resource value: 0x7f0700bb
            public const int RedButtonBg = 2131165371;
            
            // aapt resource value: 0x7f0700ba
            public const int RedButtonLabel = 2131165370;
            
            // aapt resource value: 0x7f07009c
            public const int White = 2131165340;
            
            // aapt resource value: 0x7f0700e3
            public const int abc_background_cache_hint_selector_material_dark = 2131165411;
            
            // aapt resource value: 0x7f0700e4
            public const int abc_background_cache_hint_selector_material_light = 2131165412;
            
            // aapt resource value: 0x7f0700e5
            public const int abc_btn_colored_borderless_text_material = 2131165413;
            
            // aapt resource value: 0x7f0700e6
            public const int abc_btn_colored_text_material = 2131165414;
            
            // aapt resource value: 0x7f0700e7
            public const int abc_color_highlight_material = 2131165415;
            
            // aapt resource value: 0x7f0700e8
            public const int abc_hint_foreground_material_dark = 2131165416;
            
            // aapt resource value: 0x7f0700e9
            public const int abc_hint_foreground_material_light = 2131165417;
            
            // aapt resource value: 0x7f070018
            public const int abc_input_method_navigation_guard = 2131165208;
            
            // aapt resource value: 0x7f0700ea
            public const int abc_primary_text_disable_only_material_dark = 2131165418;
            
            // aapt resource value: 0x7f0700eb
            public const int abc_primary_text_disable_only_material_light = 2131165419;
            
            // aapt resource value: 0x7f0700ec
            public const int abc_primary_text_material_dark = 2131165420;
            
            // aapt resource value: 0x7f0700ed
            public const int abc_primary_text_material_light = 2131165421;
            
            // aapt resource value: 0x7f0700ee
            public const int abc_search_url_text = 2131165422;
            
            // aapt resource value: 0x7f070019
            public const int abc_search_url_text_normal = 2131165209;
            
            // aapt resource value: 0x7f07001a
            public const int abc_search_url_text_pressed = 2131165210;
            
            // aapt resource value: 0x7f07001b
            public const int abc_search_url_text_selected = 2131165211;
            
            // aapt resource value: 0x7f0700ef
            public const int abc_secondary_text_material_dark = 2131165423;
            
            // aapt resource value: 0x7f0700f0
            public const int abc_secondary_text_material_light = 2131165424;
            
            // aapt resource value: 0x7f0700f1
            public const int abc_tint_btn_checkable = 2131165425;
            
            // aapt resource value: 0x7f0700f2
            public const int abc_tint_default = 2131165426;
            
            // aapt resource value: 0x7f0700f3
            public const int abc_tint_edittext = 2131165427;
            
            // aapt resource value: 0x7f0700f4
            public const int abc_tint_seek_thumb = 2131165428;
            
            // aapt resource value: 0x7f0700f5
            public const int abc_tint_spinner = 2131165429;
            
            // aapt resource value: 0x7f0700f6
            public const int abc_tint_switch_thumb = 2131165430;
            
            // aapt resource value: 0x7f0700f7
            public const int abc_tint_switch_track = 2131165431;
            
            // aapt resource value: 0x7f07001c
            public const int accent_material_dark = 2131165212;
            
            // aapt resource value: 0x7f07001d
            public const int accent_material_light = 2131165213;
            
            // aapt resource value: 0x7f07006e
            public const int ampm_text_color = 2131165294;
            
            // aapt resource value: 0x7f07001e
            public const int background_floating_material_dark = 2131165214;
            
            // aapt resource value: 0x7f07001f
            public const int background_floating_material_light = 2131165215;
            
            // aapt resource value: 0x7f070095
            public const int background_holo_light = 2131165333;
            
            // aapt resource value: 0x7f070020
            public const int background_material_dark = 2131165216;
            
            // aapt resource value: 0x7f070021
            public const int background_material_light = 2131165217;
            
            // aapt resource value: 0x7f07006f
            public const int bpBlue = 2131165295;
            
            // aapt resource value: 0x7f0700b4
            public const int bpBlue_custom = 2131165364;
            
            // aapt resource value: 0x7f070070
            public const int bpBlue_focused = 2131165296;
            
            // aapt resource value: 0x7f070071
            public const int bpDark_gray = 2131165297;
            
            // aapt resource value: 0x7f070072
            public const int bpDarker_blue = 2131165298;
            
            // aapt resource value: 0x7f070073
            public const int bpLight_gray = 2131165299;
            
            // aapt resource value: 0x7f070074
            public const int bpLine_background = 2131165300;
            
            // aapt resource value: 0x7f070075
            public const int bpLine_dark = 2131165301;
            
            // aapt resource value: 0x7f070076
            public const int bpRed = 2131165302;
            
            // aapt resource value: 0x7f070077
            public const int bpRed_focused = 2131165303;
            
            // aapt resource value: 0x7f070078
            public const int bpTransparent = 2131165304;
            
            // aapt resource value: 0x7f070079
            public const int bpTransparent_black = 2131165305;
            
            // aapt resource value: 0x7f07007a
            public const int bpWhite = 2131165306;
            
            // aapt resource value: 0x7f0700b5
            public const int bpWhite_custom = 2131165365;
            
            // aapt resource value: 0x7f070096
            public const int bright_foreground_disabled_holo_dark = 2131165334;
            
            // aapt resource value: 0x7f070022
            public const int bright_foreground_disabled_material_dark = 2131165218;
            
            // aapt resource value: 0x7f070023
            public const int bright_foreground_disabled_material_light = 2131165219;
            
            // aapt resource value: 0x7f070097
            public const int bright_foreground_holo_dark = 2131165335;
            
            // aapt resource value: 0x7f070024
            public const int bright_foreground_inverse_material_dark = 2131165220;
            
            // aapt resource value: 0x7f070025
            public const int bright_foreground_inverse_material_light = 2131165221;
            
            // aapt resource value: 0x7f070026
            public const int bright_foreground_material_dark = 2131165222;
            
            // aapt resource value: 0x7f070027
            public const int bright_foreground_material_light = 2131165223;
            
            // aapt resource value: 0x7f070028
            public const int button_material_dark = 2131165224;
            
            // aapt resource value: 0x7f070029
            public const int button_material_light = 2131165225;
            
            // aapt resource value: 0x7f07007b
            public const int calendar_header = 2131165307;
            
            // aapt resource value: 0x7f07007c
            public const int calendar_selected_date_text = 2131165308;
            
            // aapt resource value: 0x7f070000
            public const int cardview_dark_background = 2131165184;
            
            // aapt resource value: 0x7f070001
            public const int cardview_light_background = 2131165185;
            
            // aapt resource value: 0x7f070002
            public const int cardview_shadow_end_color = 2131165186;
            
            // aapt resource value: 0x7f070003
            public const int cardview_shadow_start_color = 2131165187;
            
            // aapt resource value: 0x7f07007d
            public const int circle_background = 2131165309;
            
            // aapt resource value: 0x7f0700b9
            public const int colorAccent = 2131165369;
            
            // aapt resource value: 0x7f0700b7
            public const int colorPrimary = 2131165367;
            
            // aapt resource value: 0x7f0700b8
            public const int colorPrimaryDark = 2131165368;
            
            // aapt resource value: 0x7f0700f8
            public const int common_google_signin_btn_text_dark = 2131165432;
            
            // aapt resource value: 0x7f070004
            public const int common_google_signin_btn_text_dark_default = 2131165188;
            
            // aapt resource value: 0x7f070005
            public const int common_google_signin_btn_text_dark_disabled = 2131165189;
            
            // aapt resource value: 0x7f070006
            public const int common_google_signin_btn_text_dark_focused = 2131165190;
            
            // aapt resource value: 0x7f070007
            public const int common_google_signin_btn_text_dark_pressed = 2131165191;
            
            // aapt resource value: 0x7f0700f9
            public const int common_google_signin_btn_text_light = 2131165433;
            
            // aapt resource value: 0x7f070008
            public const int common_google_signin_btn_text_light_default = 2131165192;
            
            // aapt resource value: 0x7f070009
            public const int common_google_signin_btn_text_light_disabled = 2131165193;
            
            // aapt resource value: 0x7f07000a
            public const int common_google_signin_btn_text_light_focused = 2131165194;
            
            // aapt resource value: 0x7f07000b
            public const int common_google_signin_btn_text_light_pressed = 2131165195;
            
            // aapt resource value: 0x7f0700fa
            public const int common_google_signin_btn_tint = 2131165434;
            
            // aapt resource value: 0x7f0700cd
            public const int connect_machine_background_color = 2131165389;
            
            // aapt resource value: 0x7f0700d0
            public const int connect_machine_bottomContainer_firstElement_background = 2131165392;
            
            // aapt resource value: 0x7f0700d1
            public const int connect_machine_bottomContainer_secondElement_background = 2131165393;
            
            // aapt resource value: 0x7f0700d3
            public const int connect_machine_choose_machine_header_background = 2131165395;
            
            // aapt resource value: 0x7f0700d4
            public const int connect_machine_choose_machine_header_textColor = 2131165396;
            
            // aapt resource value: 0x7f0700d5
            public const int connect_machine_choose_machine_item_textColor = 2131165397;
            
            // aapt resource value: 0x7f0700d2
            public const int connect_machine_skipFragment_buttonTextColor = 2131165394;
            
            // aapt resource value: 0x7f0700ce
            public const int connect_machine_toolbar_background_color = 2131165390;
            
            // aapt resource value: 0x7f0700cf
            public const int connect_machine_toolbar_text_color = 2131165391;
            
            // aapt resource value: 0x7f0700fb
            public const int context_menu_text = 2131165435;
            
            // aapt resource value: 0x7f0700fc
            public const int context_menu_text_selected = 2131165436;
            
            // aapt resource value: 0x7f0700fd
            public const int date_picker_selector = 2131165437;
            
            // aapt resource value: 0x7f07007e
            public const int date_picker_text_normal = 2131165310;
            
            // aapt resource value: 0x7f07007f
            public const int date_picker_view_animator = 2131165311;
            
            // aapt resource value: 0x7f0700fe
            public const int date_picker_year_selector = 2131165438;
            
            // aapt resource value: 0x7f070080
            public const int default_button_background_dark = 2131165312;
            
            // aapt resource value: 0x7f070081
            public const int default_button_background_light = 2131165313;
            
            // aapt resource value: 0x7f070082
            public const int default_button_background_pressed_dark = 2131165314;
            
            // aapt resource value: 0x7f070083
            public const int default_button_background_pressed_light = 2131165315;
            
            // aapt resource value: 0x7f070065
            public const int default_circle_indicator_fill_color = 2131165285;
            
            // aapt resource value: 0x7f070066
            public const int default_circle_indicator_page_color = 2131165286;
            
            // aapt resource value: 0x7f070067
            public const int default_circle_indicator_stroke_color = 2131165287;
            
            // aapt resource value: 0x7f070084
            public const int default_divider_color_dark = 2131165316;
            
            // aapt resource value: 0x7f070085
            public const int default_divider_color_light = 2131165317;
            
            // aapt resource value: 0x7f070086
            public const int default_keyboard_indicator_color_dark = 2131165318;
            
            // aapt resource value: 0x7f070087
            public const int default_keyboard_indicator_color_light = 2131165319;
            
            // aapt resource value: 0x7f070068
            public const int default_line_indicator_selected_color = 2131165288;
            
            // aapt resource value: 0x7f070069
            public const int default_line_indicator_unselected_color = 2131165289;
            
            // aapt resource value: 0x7f070088
            public const int default_text_color_holo_dark = 2131165320;
            
            // aapt resource value: 0x7f070089
            public const int default_text_color_holo_dark_disabled = 2131165321;
            
            // aapt resource value: 0x7f07008a
            public const int default_text_color_holo_light = 2131165322;
            
            // aapt resource value: 0x7f07008b
            public const int default_text_color_holo_light_disabled = 2131165323;
            
            // aapt resource value: 0x7f07006a
            public const int default_title_indicator_footer_color = 2131165290;
            
            // aapt resource value: 0x7f07006b
            public const int default_title_indicator_selected_color = 2131165291;
            
            // aapt resource value: 0x7f07006c
            public const int default_title_indicator_text_color = 2131165292;
            
            // aapt resource value: 0x7f07006d
            public const int default_underline_indicator_selected_color = 2131165293;
            
            // aapt resource value: 0x7f07000c
            public const int design_bottom_navigation_shadow_color = 2131165196;
            
            // aapt resource value: 0x7f0700ff
            public const int design_error = 2131165439;
            
            // aapt resource value: 0x7f07000d
            public const int design_fab_shadow_end_color = 2131165197;
            
            // aapt resource value: 0x7f07000e
            public const int design_fab_shadow_mid_color = 2131165198;
            
            // aapt resource value: 0x7f07000f
            public const int design_fab_shadow_start_color = 2131165199;
            
            // aapt resource value: 0x7f070010
            public const int design_fab_stroke_end_inner_color = 2131165200;
            
            // aapt resource value: 0x7f070011
            public const int design_fab_stroke_end_outer_color = 2131165201;
            
            // aapt resource value: 0x7f070012
            public const int design_fab_stroke_top_inner_color = 2131165202;
            
            // aapt resource value: 0x7f070013
            public const int design_fab_stroke_top_outer_color = 2131165203;
            
            // aapt resource value: 0x7f070014
            public const int design_snackbar_background_color = 2131165204;
            
            // aapt resource value: 0x7f070015
            public const int design_textinput_error_color_dark = 2131165205;
            
            // aapt resource value: 0x7f070016
            public const int design_textinput_error_color_light = 2131165206;
            
            // aapt resource value: 0x7f070100
            public const int design_tint_password_toggle = 2131165440;
            
            // aapt resource value: 0x7f070101
            public const int dialog_text_color_holo_dark = 2131165441;
            
            // aapt resource value: 0x7f070102
            public const int dialog_text_color_holo_light = 2131165442;
            
            // aapt resource value: 0x7f070098
            public const int dim_foreground_disabled_holo_dark = 2131165336;
            
            // aapt resource value: 0x7f07002a
            public const int dim_foreground_disabled_material_dark = 2131165226;
            
            // aapt resource value: 0x7f07002b
            public const int dim_foreground_disabled_material_light = 2131165227;
            
            // aapt resource value: 0x7f070099
            public const int dim_foreground_holo_dark = 2131165337;
            
            // aapt resource value: 0x7f07002c
            public const int dim_foreground_material_dark = 2131165228;
            
            // aapt resource value: 0x7f07002d
            public const int dim_foreground_material_light = 2131165229;
            
            // aapt resource value: 0x7f07008c
            public const int done_disabled_dark = 2131165324;
            
            // aapt resource value: 0x7f070103
            public const int done_text_color = 2131165443;
            
            // aapt resource value: 0x7f070104
            public const int done_text_color_dark = 2131165444;
            
            // aapt resource value: 0x7f07008d
            public const int done_text_color_dark_disabled = 2131165325;
            
            // aapt resource value: 0x7f07008e
            public const int done_text_color_dark_normal = 2131165326;
            
            // aapt resource value: 0x7f07008f
            public const int done_text_color_disabled = 2131165327;
            
            // aapt resource value: 0x7f070090
            public const int done_text_color_normal = 2131165328;
            
            // aapt resource value: 0x7f0700b6
            public const int estimated_label = 2131165366;
            
            // aapt resource value: 0x7f07002e
            public const int foreground_material_dark = 2131165230;
            
            // aapt resource value: 0x7f07002f
            public const int foreground_material_light = 2131165231;
            
            // aapt resource value: 0x7f070030
            public const int highlighted_text_material_dark = 2131165232;
            
            // aapt resource value: 0x7f070031
            public const int highlighted_text_material_light = 2131165233;
            
            // aapt resource value: 0x7f070053
            public const int hockeyapp_background_header = 2131165267;
            
            // aapt resource value: 0x7f070054
            public const int hockeyapp_background_light = 2131165268;
            
            // aapt resource value: 0x7f070055
            public const int hockeyapp_background_white = 2131165269;
            
            // aapt resource value: 0x7f070056
            public const int hockeyapp_button_background = 2131165270;
            
            // aapt resource value: 0x7f070057
            public const int hockeyapp_button_background_pressed = 2131165271;
            
            // aapt resource value: 0x7f070058
            public const int hockeyapp_button_background_selected = 2131165272;
            
            // aapt resource value: 0x7f070059
            public const int hockeyapp_text_black = 2131165273;
            
            // aapt resource value: 0x7f07005a
            public const int hockeyapp_text_light = 2131165274;
            
            // aapt resource value: 0x7f07005b
            public const int hockeyapp_text_normal = 2131165275;
            
            // aapt resource value: 0x7f07005c
            public const int hockeyapp_text_white = 2131165276;
            
            // aapt resource value: 0x7f07009f
            public const int bravedor_black = 2131165343;
            
            // aapt resource value: 0x7f0700a0
            public const int bravedor_blue_background_color = 2131165344;
            
            // aapt resource value: 0x7f0700c6
            public const int bravedor_blue_button_actions_background_pressed = 2131165382;
            
            // aapt resource value: 0x7f0700c0
            public const int bravedor_blue_button_background = 2131165376;
            
            // aapt resource value: 0x7f0700c1
            public const int bravedor_blue_button_background_pressed = 2131165377;
            
            // aapt resource value: 0x7f0700a2
            public const int bravedor_blue_button_secondary_background = 2131165346;
            
            // aapt resource value: 0x7f0700c3
            public const int bravedor_blue_button_secondary_background_pressed = 2131165379;
            
            // aapt resource value: 0x7f0700c7
            public const int bravedor_blue_button_shadow_color = 2131165383;
            
            // aapt resource value: 0x7f0700c8
            public const int bravedor_blue_button_shadow_color2 = 2131165384;
            
            // aapt resource value: 0x7f0700c4
            public const int bravedor_blue_button_tertiary_background = 2131165380;
            
            // aapt resource value: 0x7f0700c5
            public const int bravedor_blue_button_tertiary_background_pressed = 2131165381;
            
            // aapt resource value: 0x7f0700c2
            public const int bravedor_blue_button_text_color = 2131165378;
            
            // aapt resource value: 0x7f0700a1
            public const int bravedor_blue_foreground_accent = 2131165345;
            
            // aapt resource value: 0x7f0700c9
            public const int bravedor_blue_primary_label_color = 2131165385;
            
            // aapt resource value: 0x7f0700ca
            public const int bravedor_blue_secondary_label_color = 2131165386;
            
            // aapt resource value: 0x7f0700cb
            public const int bravedor_blue_tertiary_label_color = 2131165387;
            
            // aapt resource value: 0x7f07009e
            public const int bravedor_red = 2131165342;
            
            // aapt resource value: 0x7f0700ac
            public const int loyalty_background = 2131165356;
            
            // aapt resource value: 0x7f0700ad
            public const int loyalty_progressbar_background = 2131165357;
            
            // aapt resource value: 0x7f0700ae
            public const int loyalty_progressbar_obtained = 2131165358;
            
            // aapt resource value: 0x7f0700af
            public const int loyalty_progressbar_tocomplete = 2131165359;
            
            // aapt resource value: 0x7f0700b0
            public const int loyalty_progressbar_tounlock = 2131165360;
            
            // aapt resource value: 0x7f070032
            public const int material_blue_grey_800 = 2131165234;
            
            // aapt resource value: 0x7f070033
            public const int material_blue_grey_900 = 2131165235;
            
            // aapt resource value: 0x7f070034
            public const int material_blue_grey_950 = 2131165236;
            
            // aapt resource value: 0x7f070035
            public const int material_deep_teal_200 = 2131165237;
            
            // aapt resource value: 0x7f070036
            public const int material_deep_teal_500 = 2131165238;
            
            // aapt resource value: 0x7f070037
            public const int material_grey_100 = 2131165239;
            
            // aapt resource value: 0x7f070038
            public const int material_grey_300 = 2131165240;
            
            // aapt resource value: 0x7f070039
            public const int material_grey_50 = 2131165241;
            
            // aapt resource value: 0x7f07003a
            public const int material_grey_600 = 2131165242;
            
            // aapt resource value: 0x7f07003b
            public const int material_grey_800 = 2131165243;
            
            // aapt resource value: 0x7f07003c
            public const int material_grey_850 = 2131165244;
            
            // aapt resource value: 0x7f07003d
            public const int material_grey_900 = 2131165245;
            
            // aapt resource value: 0x7f0700d8
            public const int menu_background_color = 2131165400;
            
            // aapt resource value: 0x7f0700d9
            public const int menu_item_background_color = 2131165401;
            
            // aapt resource value: 0x7f0700da
            public const int menu_item_background_color_selected = 2131165402;
            
            // aapt resource value: 0x7f0700d6
            public const int menu_text_color = 2131165398;
            
            // aapt resource value: 0x7f0700d7
            public const int menu_text_color_selected = 2131165399;
            
            // aapt resource value: 0x7f0700a3
            public const int navbar_accent_back_color = 2131165347;
            
            // aapt resource value: 0x7f0700a4
            public const int navbar_accent_text_color = 2131165348;
            
            // aapt resource value: 0x7f0700ab
            public const int navbar_button_pressed_color = 2131165355;
            
            // aapt resource value: 0x7f0700a7
            public const int navbar_dark_back_color = 2131165351;
            
            // aapt resource value: 0x7f0700a8
            public const int navbar_dark_text_color = 2131165352;
            
            // aapt resource value: 0x7f0700a5
            public const int navbar_default_back_color = 2131165349;
            
            // aapt resource value: 0x7f0700a6
            public const int navbar_default_text_color = 2131165350;
            
            // aapt resource value: 0x7f0700a9
            public const int navbar_light_back_color = 2131165353;
            
            // aapt resource value: 0x7f0700aa
            public const int navbar_light_text_color = 2131165354;
            
            // aapt resource value: 0x7f070091
            public const int neutral_pressed = 2131165329;
            
            // aapt resource value: 0x7f070017
            public const int notification_action_color_filter = 2131165207;
            
            // aapt resource value: 0x7f07003e
            public const int notification_icon_bg_color = 2131165246;
            
            // aapt resource value: 0x7f07003f
            public const int notification_material_background_media_default_color = 2131165247;
            
            // aapt resource value: 0x7f070092
            public const int numbers_text_color = 2131165330;
            
            // aapt resource value: 0x7f070040
            public const int primary_dark_material_dark = 2131165248;
            
            // aapt resource value: 0x7f070041
            public const int primary_dark_material_light = 2131165249;
            
            // aapt resource value: 0x7f070042
            public const int primary_material_dark = 2131165250;
            
            // aapt resource value: 0x7f070043
            public const int primary_material_light = 2131165251;
            
            // aapt resource value: 0x7f070044
            public const int primary_text_default_material_dark = 2131165252;
            
            // aapt resource value: 0x7f070045
            public const int primary_text_default_material_light = 2131165253;
            
            // aapt resource value: 0x7f070046
            public const int primary_text_disabled_material_dark = 2131165254;
            
            // aapt resource value: 0x7f070047
            public const int primary_text_disabled_material_light = 2131165255;
            
            // aapt resource value: 0x7f070105
            public const int primary_text_holo_dark = 2131165445;
            
            // aapt resource value: 0x7f0700e2
            public const int profile_label_static = 2131165410;
            
            // aapt resource value: 0x7f070052
            public const int psts_background_tab_pressed = 2131165266;
            
            // aapt resource value: 0x7f0700db
            public const int quick_brewing_background = 2131165403;
            
            // aapt resource value: 0x7f0700e0
            public const int recipe_quick_action_delete_background = 2131165408;
            
            // aapt resource value: 0x7f0700e1
            public const int recipe_quick_action_delete_background_selected = 2131165409;
            
            // aapt resource value: 0x7f0700dc
            public const int recipe_quick_action_favorite_background = 2131165404;
            
            // aapt resource value: 0x7f0700dd
            public const int recipe_quick_action_favorite_background_selected = 2131165405;
            
            // aapt resource value: 0x7f0700de
            public const int recipe_quick_action_schedule_background = 2131165406;
            
            // aapt resource value: 0x7f0700df
            public const int recipe_quick_action_schedule_background_selected = 2131165407;
            
            // aapt resource value: 0x7f0700b3
            public const int recipes_swipe_delete_button_back_color = 2131165363;
            
            // aapt resource value: 0x7f0700b1
            public const int recipes_swipe_fav_button_back_color = 2131165361;
            
            // aapt resource value: 0x7f0700b2
            public const int recipes_swipe_sched_button_back_color = 2131165362;
            
            // aapt resource value: 0x7f070106
            public const int recurrence_bubble_text_color = 2131165446;
            
            // aapt resource value: 0x7f070093
            public const int recurrence_bubble_text_normal = 2131165331;
            
            // aapt resource value: 0x7f070094
            public const int recurrence_picker_background = 2131165332;
            
            // aapt resource value: 0x7f070107
            public const int recurrence_spinner_text_color = 2131165447;
            
            // aapt resource value: 0x7f07009a
            public const int red_background_color = 2131165338;
            
            // aapt resource value: 0x7f070048
            public const int ripple_material_dark = 2131165256;
            
            // aapt resource value: 0x7f070049
            public const int ripple_material_light = 2131165257;
            
            // aapt resource value: 0x7f07004a
            public const int secondary_text_default_material_dark = 2131165258;
            
            // aapt resource value: 0x7f07004b
            public const int secondary_text_default_material_light = 2131165259;
            
            // aapt resource value: 0x7f07004c
            public const int secondary_text_disabled_material_dark = 2131165260;
            
            // aapt resource value: 0x7f07004d
            public const int secondary_text_disabled_material_light = 2131165261;
            
            // aapt resource value: 0x7f070108
            public const int secondary_text_holo_dark = 2131165448;
            
            // aapt resource value: 0x7f0700cc
            public const int splash_screen_background_color = 2131165388;
            
            // aapt resource value: 0x7f07004e
            public const int switch_thumb_disabled_material_dark = 2131165262;
            
            // aapt resource value: 0x7f07004f
            public const int switch_thumb_disabled_material_light = 2131165263;
            
            // aapt resource value: 0x7f070109
            public const int switch_thumb_material_dark = 2131165449;
            
            // aapt resource value: 0x7f07010a
            public const int switch_thumb_material_light = 2131165450;
            
            // aapt resource value: 0x7f070050
            public const int switch_thumb_normal_material_dark = 2131165264;
            
            // aapt resource value: 0x7f070051
            public const int switch_thumb_normal_material_light = 2131165265;
            
            // aapt resource value: 0x7f07005d
            public const int vpi__background_holo_dark = 2131165277;
            
            // aapt resource value: 0x7f07005e
            public const int vpi__background_holo_light = 2131165278;
            
            // aapt resource value: 0x7f070061
            public const int vpi__bright_foreground_disabled_holo_dark = 2131165281;
            
            // aapt resource value: 0x7f070062
            public const int vpi__bright_foreground_disabled_holo_light = 2131165282;
            
            // aapt resource value: 0x7f07005f
            public const int vpi__bright_foreground_holo_dark = 2131165279;
            
            // aapt resource value: 0x7f070060
            public const int vpi__bright_foreground_holo_light = 2131165280;
            
            // aapt resource value: 0x7f070063
            public const int vpi__bright_foreground_inverse_holo_dark = 2131165283;
            
            // aapt resource value: 0x7f070064
            public const int vpi__bright_foreground_inverse_holo_light = 2131165284;
            
            // aapt resource value: 0x7f07010b
            public const int vpi__dark_theme = 2131165451;
            
            // aapt resource value: 0x7f07010c
            public const int vpi__light_theme = 2131165452;
            
            // aapt resource value: 0x7f07009b
            public const int white = 2131165339;
            
            static Color() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Color() {
            }
        }
    }
}
#pragma warning restore 1591
