/*
 * Maps short page IDs such as "po_1_3" or "as_521" to dotted page names held in a single static
 * string-to-string dictionary. Callers use GetTestJsonFilename, which builds the table on its
 * first call if it has not been built or assigned yet, then returns the name stored for the ID.
 * The dictionary is shared process-wide through the public testPages property, so whatever that
 * property holds when a lookup runs is the table the lookup reads. CreateTestPageDictionary may
 * also be called directly, and each call replaces the whole table with a fresh copy of the same
 * entries.
 */
using System.Collections.Generic;

namespace SelteTec.Data
{
    /// <summary>
    /// Holds only static members, so there is one page table for the whole process and no instance
    /// to create or pass around; all state lives in testPages.
    /// </summary>
    public static class PageDirectory
    {
        /// <summary>
        /// Starts as null and is filled lazily by GetTestJsonFilename through
        /// CreateTestPageDictionary. Because the setter is public, code elsewhere can assign its
        /// own dictionary; any non-null value assigned before the first lookup stops the built-in
        /// table from ever being created, and assigning null makes the next lookup rebuild it. Keys
        /// are compared with the default string comparer of Dictionary, so "po_1" and "PO_1" are
        /// different keys.
        /// </summary>
        public static Dictionary<string, string> testPages { get; set; } = null;

        /// <summary>
        /// Returns the page name stored for pageID, or null when the stored value is null or empty.
        /// Worked case: with testPages still null, a call with "po_1_3" first builds the table,
        /// finds "PlantOverview.po_1_plant_unit_status_3", sees it is neither null nor "", and
        /// returns it. An ID that is not a key, such as "test_99", makes the indexer throw
        /// KeyNotFoundException instead of returning null, and a null pageID makes it throw
        /// ArgumentNullException, so callers that may pass unknown IDs must catch these or check
        /// the key first.
        /// </summary>
        public static string GetTestJsonFilename(string pageID)
        {         
            // The null check is what makes the table lazy: the first call pays for building it and
            // later calls reuse it. It only looks for null, so an empty dictionary assigned
            // through the property is kept as is and every lookup against it throws.
            if (testPages == null)
                CreateTestPageDictionary();

            // The indexer is used rather than TryGetValue, so a missing key ends the method here
            // with an exception; execution only reaches the emptiness test below when pageID is
            // present in the table.
            string fileName = testPages[pageID];
           
            // Treats a null or empty stored value as "no page" and turns it into a null return.
            // None of the entries built by CreateTestPageDictionary has such a value, so this
            // branch only matters when testPages was assigned from outside with blank values; for
            // the built-in table every known ID returns a non-empty name.
            if (fileName != null && fileName != "")
                return testPages[pageID];
            else
                return null;
        }

        /// <summary>
        /// Replaces testPages with a new dictionary holding the full built-in table, discarding any
        /// table previously built or assigned. It is public, so it can be called to reset the table
        /// after testPages was overwritten, and GetTestJsonFilename calls it whenever the property
        /// is null.
        /// </summary>
        public static void CreateTestPageDictionary()
        {
            testPages = new Dictionary<string, string>
            {                                                
                { "test_01", "SimpleTestPage" },
                { "test_02", "NavigationTestPage" },
                { "test_03", "ControlListTestPage" },
                { "test_04", "RadioSelectionTestPage" },
                { "test_05", "DataListTestPage" },
                { "test_06", "NavigationTestPage2" },
                { "test_07", "MessageTestPageSingle" },       
                
                { "po_0", "PlantOverview.po_0_plant_overview_root"},
                { "po_1", "PlantOverview.po_1_plant_unit_status"},
                { "po_2", "PlantOverview.po_2_plant_event_history"},
                { "po_2_list", "PlantOverview.po_2_plant_event_history_list"},
                { "po_2_live", "PlantOverview.po_2_plant_live_events"},
                { "po_1_1", "PlantOverview.po_1_plant_unit_status_1"},
                { "po_1_2", "PlantOverview.po_1_plant_unit_status_2"},

                { "po_1_3", "PlantOverview.po_1_plant_unit_status_3"},
                { "po_1_4", "PlantOverview.po_1_plant_unit_status_4"},
                { "po_1_5", "PlantOverview.po_1_plant_unit_status_5"},
                { "po_1_6", "PlantOverview.po_1_plant_unit_status_6"},
                { "po_1_7", "PlantOverview.po_1_plant_unit_status_7"},
                { "po_1_8", "PlantOverview.po_1_plant_unit_status_8"},
                { "po_1_9", "PlantOverview.po_1_plant_unit_status_9"},
                { "po_1_10", "PlantOverview.po_1_plant_unit_status_10"},
                { "po_1_11", "PlantOverview.po_1_plant_unit_status_11"},
                { "po_1_12", "PlantOverview.po_1_plant_unit_status_12"},
                { "po_1_13", "PlantOverview.po_1_plant_unit_status_13"},
                { "po_1_14", "PlantOverview.po_1_plant_unit_status_14"},
                { "po_1_15", "PlantOverview.po_1_plant_unit_status_15"},
                { "po_1_16", "PlantOverview.po_1_plant_unit_status_16"},

                { "po_50_50", "PlantOverview.po_50_smartplate_status_50"},
                { "po_50_51", "PlantOverview.po_50_smartplate_status_51"},
                { "po_50_52", "PlantOverview.po_50_smartplate_status_52"},

                { "us_0", "UnitStatus.us_0_unit_status_root"},
                { "us_11", "UnitStatus.us_11_runtime_statistics"},
                { "us_12", "UnitStatus.us_12_unit_event_history"},
                { "us_12_list", "UnitStatus.us_12_unit_event_history_list"},
                { "us_12_live", "UnitStatus.us_12_unit_live_events"},
                { "us_121", "UnitStatus.us_121_event_details"},
                { "us_13", "UnitStatus.us_13_aertrim"},
                { "us_14", "UnitStatus.us_14_ignition_sequence"},

                { "us_121_8", "UnitStatus.Faults.us_121_8" },
                { "us_121_10", "UnitStatus.Faults.us_121_10" },
                { "us_121_12", "UnitStatus.Faults.us_121_12" },
                { "us_121_13", "UnitStatus.Faults.us_121_13" },
                { "us_121_14", "UnitStatus.Faults.us_121_14" },
                { "us_121_18", "UnitStatus.Faults.us_121_18" },
                { "us_121_22", "UnitStatus.Faults.us_121_22" },
                { "us_121_23", "UnitStatus.Faults.us_121_23" },
                { "us_121_25", "UnitStatus.Faults.us_121_25" },
                { "us_121_37", "UnitStatus.Faults.us_121_37" },
                { "us_121_46", "UnitStatus.Faults.us_121_46" },
                { "us_121_68", "UnitStatus.Faults.us_121_68" },
                { "us_121_83", "UnitStatus.Faults.us_121_83" },
                { "us_121_100", "UnitStatus.Faults.us_121_100" },

                { "tr_0", "Trending.tr_0_trending_root"},
                { "tr_1", "Trending.tr_1_graph_type"},
                { "tr_11", "Trending.tr_11_fast_logging"},
                { "tr_12", "Trending.tr_12_slow_logging"},
                { "tr_121", "Trending.tr_121_time_frame"},

                { "tr_0_fast", "Trending.tr_0_fake_graph_data_fast_logging"},
                { "tr_0_slow", "Trending.tr_0_fake_graph_data_slow_logging"},

                { "di_0", "Diagnostics.di_0_main_navigation"},
                { "di_1", "Diagnostics.di_1_manual_run"},
                { "di_2", "Diagnostics.di_2_front_panel_config"},
                { "di_3", "Diagnostics.di_3_analog_outputs_relays_menu"},  
                { "di_31", "Diagnostics.di_31_relays"},
                { "di_32", "Diagnostics.di_32_analog_outputs"},
                { "di_321", "Diagnostics.di_321_analog_output_details"},

                { "di_4", "Diagnostics.di_4_subsystem_menu"},
                { "di_41", "Diagnostics.di_41_air_fuel_valve_stepper_motor"},
                { "di_42", "Diagnostics.di_42_blower"},
                { "di_43", "Diagnostics.di_43_ignition"},
                { "di_44", "Diagnostics.di_44_internal_pump"},
                { "di_5", "Diagnostics.di_5_system_menu"},
                { "di_51", "Diagnostics.di_51_programmed_auto_run"},
                { "di_511", "Diagnostics.di_51_programmed_auto_run_point"},
                { "di_52", "Diagnostics.di_52_pre_start_up"},
                { "di_53", "Diagnostics.di_53_version_information"},
                { "di_6", "Diagnostics.di_6_communications_menu"},
                { "di_61", "Diagnostics.di_61_ip_network"},
                { "di_62", "Diagnostics.di_62_bas"},
                { "di_63", "Diagnostics.di_63_onaer"},
                { "di_64", "Diagnostics.di_64_smart_devices"},
                { "di_65", "Diagnostics.di_65_usb_storage"},

                { "ca_0", "Calibration.ca_0_calibration_root"},
                { "ca_1", "Calibration.ca_1_calibration_instructions"},
                { "ca_11", "Calibration.ca_11_nox_requirement"},
                { "ca_111", "Calibration.ca_111_automatic_combustion_calibration_new"},
                { "ca_1111", "Calibration.ca_1111_downstream_gas_pressure"},
                { "ca_11111", "Calibration.ca_11111_calibration_data_record"},
                { "ca_11112", "Calibration.ca_11112_calibration_error"},
                { "ca_2", "Calibration.ca_2_calibration_instructions"},
                { "ca_21", "Calibration.ca_21_nox_requirement"},
                { "ca_211", "Calibration.ca_211_manual_combustion_calibration_new"},
                { "ca_2111", "Calibration.ca_2111_calibration_point_settings"},
                { "ca_21111", "Calibration.ca_21111_calibration_data_record"},
                { "ca_3", "Calibration.ca_3_io_main_menu"},
                { "ca_31", "Calibration.ca_31_temperature_sensor_list_new"},
                { "ca_311", "Calibration.ca_311_temperature_sensor_details"},
                { "ca_32", "Calibration.ca_32_oxygen_sensor"},
                { "ca_33", "Calibration.ca_33_flow_sensor_settings"},
                { "ca_34", "Calibration.ca_34_pressure_sensor_list"},
                { "ca_341", "Calibration.ca_341_pressure_sensor_details"},
                { "ca_35", "Calibration.ca_35_analog_input_list"},
                { "ca_351", "Calibration.ca_351_analog_input_details"},
                { "ca_36", "Calibration.ca_36_analog_output_list"},
                { "ca_361", "Calibration.ca_361_analog_output_details"},
                { "ca_37", "Calibration.ca_37_io_readings"},
                { "ca_4", "Calibration.ca_4_subsystem_menu"},
                { "ca_41", "Calibration.ca_41_air_fuel_valve_calibration"},
                { "ca_411", "Calibration.ca_411_air_fuel_valve_steps"},
                { "ca_42", "Calibration.ca_42_spark_monitoring"},
                { "ca_5", "Calibration.ca_5_calibration_summary"},
                               
                { "ezd_1", "EZSetup.ezd_1_dynamic_root"},
                { "ezd_01", "EZSetup.Dynamic.ezd_01_select_configuration"},
                { "ezd_11", "EZSetup.Dynamic.ezd_11_unit_mode"},
                { "ezd_111", "EZSetup.Dynamic.ezd_111_date_time"},
                { "ezd_1111", "EZSetup.Dynamic.ezd_1111_manager_communication"},
                { "ezd_11111", "EZSetup.Dynamic.ezd_11111_client_address"},
                { "ezd_111111", "EZSetup.ezd_111111_bst_cascade"},
                { "ezd_112", "EZSetup.Dynamic.ezd_112_client_communication"},
                { "ezd_2", "EZSetup.Dynamic.ezd_2_load_configuration"},
                { "ezd_21", "EZSetup.Dynamic.ezd_21_settings_transfer"},
                { "ezd_211", "EZSetup.Dynamic.ezd_211_select_profile"},
                { "ezd_2111", "EZSetup.Dynamic.ezd_2111_overwrite_confirm"},
                { "ezd_21111", "EZSetup.Dynamic.ezd_21111_status"},
                { "ezd_3", "EZSetup.Dynamic.ezd_3_select_application"},
                { "ezd_31", "EZSetup.Dynamic.ezd_31_dhw_priority"},
                { "ezd_311", "EZSetup.Dynamic.ezd_311_operation_mode"},
                { "ezd_3111", "EZSetup.Dynamic.ezd_3111_constant_setpoint"},
                { "ezd_3112", "EZSetup.Dynamic.ezd_3112_remote_setpoint"},
                { "ezd_31121", "EZSetup.Dynamic.ezd_31121_analog_input"},
                { "ezd_3113", "EZSetup.Dynamic.ezd_3113_direct_drive"},
                { "ezd_31131", "EZSetup.Dynamic.ezd_31131_network_acs"},
                { "ezd_3114", "EZSetup.Dynamic.ezd_3114_combo_unit"},
                { "ezd_3115", "EZSetup.Dynamic.ezd_3115_oat_source"},
                { "ezd_31151", "EZSetup.Dynamic.ezd_31151_oat_reset"},
                { "ezd_31152", "EZSetup.Dynamic.ezd_31151_oat_reset"},
                { "ezd_4", "EZSetup.Dynamic.ezd_4_dhw_swing_boiler_settings"},
                { "ezd_5", "EZSetup.Dynamic.ezd_5_bas"},
                { "ezd_51", "EZSetup.Dynamic.ezd_51_bas_protocol"},

                { "ez_0", "EZSetup.ez_0_ezsetup_root"},
                { "ez_1", "EZSetup.ez_1_select_configuration"},
                { "ez_11", "EZSetup.ez_11_unit_mode"},
                { "ez_111", "EZSetup.ez_111_date_time"},
                { "ez_1111", "EZSetup.ez_1111_manager_communication"},
                { "ez_11111", "EZSetup.ez_11111_client_address"},
                { "ez_112", "EZSetup.ez_112_client_communication"},
                { "ez_12", "EZSetup.ez_12_date_time"},
                { "ez_13", "EZSetup.ez_13_piping_arrangement"},
                { "ez_2", "EZSetup.ez_2_load_configuration"},
                { "ez_21", "EZSetup.ez_21_profile_source"},
                { "ez_211", "EZSetup.ez_211_select_profile"},
                { "ez_2111", "EZSetup.ez_2111_loading_configuration"},
                { "ez_21111", "EZSetup.ez_21111_upload_complete"},
                { "ez_3", "EZSetup.ez_3_boiler_application"},
                { "ez_31", "EZSetup.ez_31_sh_operation_mode"},
                { "ez_311", "EZSetup.ez_311_sh_constant_setpoint"},
                { "ez_312", "EZSetup.ez_312_sh_setpoint_signal_type"},
                { "ez_3121", "EZSetup.ez_3121_sh_analog_input"},
                { "ez_313", "EZSetup.ez_313_sh_outdoor_reset"},
                { "ez_314", "EZSetup.ez_314_sh_remote_fire_rate"},
                { "ez_3141", "EZSetup.ez_3141_sh_analog_input"},
                { "ez_32", "EZSetup.ez_32_dhw_operation_mode"},
                { "ez_321", "EZSetup.ez_321_dhw_constant_setpoint"},
                { "ez_322", "EZSetup.ez_322_dhw_setpoint_signal_type"},
                { "ez_3221", "EZSetup.ez_3221_dhw_analog_input"},
                { "ez_33", "EZSetup.ez_33_other_operation_mode"},
                { "ez_331", "EZSetup.ez_331_other_constant_setpoint"},
                { "ez_332", "EZSetup.ez_332_other_setpoint_signal_type"},
                { "ez_3321", "EZSetup.ez_3321_other_analog_input"},
                { "ez_4", "EZSetup.ez_4_dhw_priority"},
                { "ez_41", "EZSetup.ez_41_dhw_swing_boiler_settings"},
                { "ez_411", "EZSetup.ez_411_four_tank_settings"},
                { "ez_4111", "EZSetup.ez_4111_indirect_settings"},
                { "ez_5", "EZSetup.ez_5_ezsetup_complete"},

                { "as_0", "AdvancedSetup.as_0_main_nav"},
                { "as_1", "AdvancedSetup.as_1_unit_menu"},
                { "as_11", "AdvancedSetup.as_11_unit_settings"},
                { "as_111", "AdvancedSetup.as_111_unit_serial_number"},
                { "as_12", "AdvancedSetup.as_12_front_panel_config"},
                { "as_13", "AdvancedSetup.as_13_settings_transfer"},
                { "as_131", "AdvancedSetup.as_131_source_selection"},
                { "as_14", "AdvancedSetup.as_14_fault_management"},
                { "as_15", "AdvancedSetup.as_15_freeze_protection"},
                { "as_2", "AdvancedSetup.as_2_BST_WHM_menu"},
                { "as_21", "AdvancedSetup.as_21_cascade_configuration"},
                { "as_22", "AdvancedSetup.as_22_application_config_menu"},
                { "as_221", "AdvancedSetup.as_221_select_application"},
                { "as_222", "AdvancedSetup.as_222_space_heating_settings"},
                { "as_223", "AdvancedSetup.as_223_other_operation_settings"},
                { "as_224", "AdvancedSetup.as_224_dhw_operation_mode"},
                { "as_225", "AdvancedSetup.as_225_dhw_swing_boiler"},
                { "as_23", "AdvancedSetup.as_23_cascade_communication"},
                { "as_24", "AdvancedSetup.as_24_sequencing_controls_menu"},
                { "as_241", "AdvancedSetup.as_241_boiler_sequencing"},
                { "as_242", "AdvancedSetup.as_242_lead_lag_control"},
                { "as_243", "AdvancedSetup.as_243_reverse_unit_control"},
                { "as_25", "AdvancedSetup.as_25_setpoint_range"},
                { "as_26", "AdvancedSetup.as_26_anti_cycling_controls"},
                { "as_27", "AdvancedSetup.as_27_flow_controls"},
                { "as_271", "AdvancedSetup.as_271_valve_balancing"},
                { "as_28", "AdvancedSetup.as_28_valve_configuration"},
                { "as_29", "AdvancedSetup.as_29_smartplate_communication"},
                { "as_3", "AdvancedSetup.as_3_comm_network_menu"},
                { "as_31", "AdvancedSetup.as_31_bas"},
                { "as_32", "AdvancedSetup.as_32_onAER"},
                { "as_33", "AdvancedSetup.as_33_smart_devices"},
                { "as_34", "AdvancedSetup.as_34_ethernet"},
                { "as_35", "AdvancedSetup.as_35_wifi"},
                { "as_36", "AdvancedSetup.as_36_communication_failsafe"},
                { "as_4", "AdvancedSetup.as_4_ancillary_device_menu"},
                { "as_41", "AdvancedSetup.as_41_interlock_list"},
                { "as_411", "AdvancedSetup.as_411_interlock_details"},
                { "as_42", "AdvancedSetup.as_42_aux_relay_list"},
                { "as_421", "AdvancedSetup.as_421_aux_relay_details"},
                { "as_43", "AdvancedSetup.as_43_analog_output_list"},
                { "as_431", "AdvancedSetup.as_431_analog_output_details"},
                { "as_44", "AdvancedSetup.as_44_analog_input_list"},
                { "as_441", "AdvancedSetup.as_441_analog_input_details"},
                { "as_5", "AdvancedSetup.as_5_performance_menu"},
                { "as_51", "AdvancedSetup.as_51_aertrim"},
                { "as_511", "AdvancedSetup.as_511_aertrim_settings"},
                { "as_5111", "AdvancedSetup.as_5111_activation_code"},
                { "as_512", "AdvancedSetup.as_512_o2_trim_parameters"},
                { "as_5121", "AdvancedSetup.as_5121_o2_parameter_details"},
                { "as_513", "AdvancedSetup.as_513_aertrim_status"},
                { "as_52", "AdvancedSetup.as_52_temperature_control"},
                { "as_521", "AdvancedSetup.as_521_pid_settings"},
                { "as_522", "AdvancedSetup.as_522_temperature_conformance"},
                { "as_523", "AdvancedSetup.as_523_setpoint_range"},
                { "as_53", "AdvancedSetup.as_53_fire_control"},
                { "as_531", "AdvancedSetup.as_531_purge_control"},
                { "as_532", "AdvancedSetup.as_532_ignition_control"},
                { "as_533", "AdvancedSetup.as_533_operating_control_levels"},
                { "as_534", "AdvancedSetup.as_534_anti_cycling_controls"},

                { "pc_0", "Passcode.pc_0_passcode_entry"}
            };
        }
    }
}
