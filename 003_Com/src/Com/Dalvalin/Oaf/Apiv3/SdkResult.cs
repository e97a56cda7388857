/*
 * Binds two Java types for managed Android code: SdkResult, whose integer result codes appear as
 * C# constants, and AlignEnum, a Java enum exposed through its LEFT, CENTER and RIGHT fields. The
 * codes are 0 for success and negative otherwise, grouped in bands: -1 to -6 general, -1000s
 * printer, -2000s scanner, -3000s face detection, -4000s serial port, -7000s PIN pad, -8000s EMV,
 * and the -10100, -10200 and -10300 blocks for ICC, PICC and M1 cards. Catch-all codes such as
 * -1999 or -10299 close most bands. Each class keeps one static JniPeerMembers cache that routes
 * its JNI lookups.
 */
using System;
using Android.Runtime;
using Java.Interop;

#pragma warning disable 1591

namespace Com.Dalvalin.Oaf.Apiv3 {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']"
	[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/SdkResult", DoNotGenerateAcw=true)]
	public class SdkResult : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Cancel']"
		[global::Android.Runtime.Register ("Cancel")]
		public const int Cancel = (int) -6;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Device_Not_Ready']"
		[global::Android.Runtime.Register ("Device_Not_Ready")]
		public const int DeviceNotReady = (int) -4;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_App_Block']"
		[global::Android.Runtime.Register ("Emv_App_Block")]
		public const int EmvAppBlock = (int) -8013;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_App_Expired']"
		[global::Android.Runtime.Register ("Emv_App_Expired")]
		public const int EmvAppExpired = (int) -8017;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_App_Ineffect']"
		[global::Android.Runtime.Register ("Emv_App_Ineffect")]
		public const int EmvAppIneffect = (int) -8016;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_App_NoAccept']"
		[global::Android.Runtime.Register ("Emv_App_NoAccept")]
		public const int EmvAppNoAccept = (int) -8024;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Arpc_Fail']"
		[global::Android.Runtime.Register ("Emv_Arpc_Fail")]
		public const int EmvArpcFail = (int) -8022;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Auth_Fail']"
		[global::Android.Runtime.Register ("Emv_Auth_Fail")]
		public const int EmvAuthFail = (int) -8015;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Cancel']"
		[global::Android.Runtime.Register ("Emv_Cancel")]
		public const int EmvCancel = (int) -8020;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Candidatelist_Empty']"
		[global::Android.Runtime.Register ("Emv_Candidatelist_Empty")]
		public const int EmvCandidatelistEmpty = (int) -8012;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Card_Block']"
		[global::Android.Runtime.Register ("Emv_Card_Block")]
		public const int EmvCardBlock = (int) -8010;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Card_Removed']"
		[global::Android.Runtime.Register ("Emv_Card_Removed")]
		public const int EmvCardRemoved = (int) -8008;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Command_Fail']"
		[global::Android.Runtime.Register ("Emv_Command_Fail")]
		public const int EmvCommandFail = (int) -8009;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Communicate_Timeout']"
		[global::Android.Runtime.Register ("Emv_Communicate_Timeout")]
		public const int EmvCommunicateTimeout = (int) -8029;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Cvm_Fail']"
		[global::Android.Runtime.Register ("Emv_Cvm_Fail")]
		public const int EmvCvmFail = (int) -8018;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Declined']"
		[global::Android.Runtime.Register ("Emv_Declined")]
		public const int EmvDeclined = (int) -8021;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Ec_Accept']"
		[global::Android.Runtime.Register ("Emv_Ec_Accept")]
		public const int EmvEcAccept = (int) -8006;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_FallBack']"
		[global::Android.Runtime.Register ("Emv_FallBack")]
		public const int EmvFallBack = (int) -8014;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_MSD_Online']"
		[global::Android.Runtime.Register ("Emv_MSD_Online")]
		public const int EmvMSDOnline = (int) -8005;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Offline_Accept']"
		[global::Android.Runtime.Register ("Emv_Offline_Accept")]
		public const int EmvOfflineAccept = (int) -8007;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Offline_Declined']"
		[global::Android.Runtime.Register ("Emv_Offline_Declined")]
		public const int EmvOfflineDeclined = (int) -8025;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Online']"
		[global::Android.Runtime.Register ("Emv_Online")]
		public const int EmvOnline = (int) -8019;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Other_Error']"
		[global::Android.Runtime.Register ("Emv_Other_Error")]
		public const int EmvOtherError = (int) -8999;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Other_Interface']"
		[global::Android.Runtime.Register ("Emv_Other_Interface")]
		public const int EmvOtherInterface = (int) -8001;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_PARA_ERR']"
		[global::Android.Runtime.Register ("Emv_PARA_ERR")]
		public const int EmvPARAERR = (int) -8011;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Pboc_Online']"
		[global::Android.Runtime.Register ("Emv_Pboc_Online")]
		public const int EmvPbocOnline = (int) -8004;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Plz_See_Phone']"
		[global::Android.Runtime.Register ("Emv_Plz_See_Phone")]
		public const int EmvPlzSeePhone = (int) -8027;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Qpboc_Offline']"
		[global::Android.Runtime.Register ("Emv_Qpboc_Offline")]
		public const int EmvQpbocOffline = (int) -8002;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Qpboc_Online']"
		[global::Android.Runtime.Register ("Emv_Qpboc_Online")]
		public const int EmvQpbocOnline = (int) -8003;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Script_Fail']"
		[global::Android.Runtime.Register ("Emv_Script_Fail")]
		public const int EmvScriptFail = (int) -8023;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Success_Arpc_Fail']"
		[global::Android.Runtime.Register ("Emv_Success_Arpc_Fail")]
		public const int EmvSuccessArpcFail = (int) -8026;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Emv_Terminate']"
		[global::Android.Runtime.Register ("Emv_Terminate")]
		public const int EmvTerminate = (int) -8028;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Face_Detect_Call_Frequently']"
		[global::Android.Runtime.Register ("Face_Detect_Call_Frequently")]
		public const int FaceDetectCallFrequently = (int) -3002;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Face_Detect_Customer_Exit']"
		[global::Android.Runtime.Register ("Face_Detect_Customer_Exit")]
		public const int FaceDetectCustomerExit = (int) -3001;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Face_Detect_Other_Error']"
		[global::Android.Runtime.Register ("Face_Detect_Other_Error")]
		public const int FaceDetectOtherError = (int) -3999;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Face_Detect_Sdk_Not_Load']"
		[global::Android.Runtime.Register ("Face_Detect_Sdk_Not_Load")]
		public const int FaceDetectSdkNotLoad = (int) -3003;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Face_Detect_Service_Unbind']"
		[global::Android.Runtime.Register ("Face_Detect_Service_Unbind")]
		public const int FaceDetectServiceUnbind = (int) -3004;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Fail']"
		[global::Android.Runtime.Register ("Fail")]
		public const int Fail = (int) -1;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='IccCardReader_Other_Error']"
		[global::Android.Runtime.Register ("IccCardReader_Other_Error")]
		public const int IccCardReaderOtherError = (int) -6999;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Icc_Base_Error']"
		[global::Android.Runtime.Register ("Icc_Base_Error")]
		public const int IccBaseError = (int) -10100;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Icc_Channel_Err']"
		[global::Android.Runtime.Register ("Icc_Channel_Err")]
		public const int IccChannelErr = (int) -10103;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Icc_Data_Len_TooLong']"
		[global::Android.Runtime.Register ("Icc_Data_Len_TooLong")]
		public const int IccDataLenTooLong = (int) -10104;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Icc_Not_Call']"
		[global::Android.Runtime.Register ("Icc_Not_Call")]
		public const int IccNotCall = (int) -10107;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Icc_No_Reset_Card']"
		[global::Android.Runtime.Register ("Icc_No_Reset_Card")]
		public const int IccNoResetCard = (int) -10106;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Icc_Other_Error']"
		[global::Android.Runtime.Register ("Icc_Other_Error")]
		public const int IccOtherError = (int) -10199;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Icc_Parity_Err']"
		[global::Android.Runtime.Register ("Icc_Parity_Err")]
		public const int IccParityErr = (int) -10102;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Icc_Protocol_Err']"
		[global::Android.Runtime.Register ("Icc_Protocol_Err")]
		public const int IccProtocolErr = (int) -10105;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Icc_PullOut_Card']"
		[global::Android.Runtime.Register ("Icc_PullOut_Card")]
		public const int IccPullOutCard = (int) -10101;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='M1Card_Base_Error']"
		[global::Android.Runtime.Register ("M1Card_Base_Error")]
		public const int M1CardBaseError = (int) -10300;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='M1Card_Other_Error']"
		[global::Android.Runtime.Register ("M1Card_Other_Error")]
		public const int M1CardOtherError = (int) -10399;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='M1Card_Verify_Err']"
		[global::Android.Runtime.Register ("M1Card_Verify_Err")]
		public const int M1CardVerifyErr = (int) -10301;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='MagCardReader_Other_Error']"
		[global::Android.Runtime.Register ("MagCardReader_Other_Error")]
		public const int MagCardReaderOtherError = (int) -5999;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='NotSupport']"
		[global::Android.Runtime.Register ("NotSupport")]
		public const int NotSupport = (int) -5;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Param_In_Invalid']"
		[global::Android.Runtime.Register ("Param_In_Invalid")]
		public const int ParamInInvalid = (int) -2;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Picc_Card_No_Activation']"
		[global::Android.Runtime.Register ("Picc_Card_No_Activation")]
		public const int PiccCardNoActivation = (int) -10205;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Picc_Card_Sense_Err']"
		[global::Android.Runtime.Register ("Picc_Card_Sense_Err")]
		public const int PiccCardSenseErr = (int) -10209;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Picc_Card_Status_Err']"
		[global::Android.Runtime.Register ("Picc_Card_Status_Err")]
		public const int PiccCardStatusErr = (int) -10210;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Picc_Card_Too_Many']"
		[global::Android.Runtime.Register ("Picc_Card_Too_Many")]
		public const int PiccCardTooMany = (int) -10203;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Picc_Io_Err']"
		[global::Android.Runtime.Register ("Picc_Io_Err")]
		public const int PiccIoErr = (int) -10208;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Picc_Muti_Card_Err']"
		[global::Android.Runtime.Register ("Picc_Muti_Card_Err")]
		public const int PiccMutiCardErr = (int) -10206;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Picc_Not_Call']"
		[global::Android.Runtime.Register ("Picc_Not_Call")]
		public const int PiccNotCall = (int) -10211;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Picc_Not_Open']"
		[global::Android.Runtime.Register ("Picc_Not_Open")]
		public const int PiccNotOpen = (int) -10201;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Picc_Not_Searched_Card']"
		[global::Android.Runtime.Register ("Picc_Not_Searched_Card")]
		public const int PiccNotSearchedCard = (int) -10202;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Picc_Other_Error']"
		[global::Android.Runtime.Register ("Picc_Other_Error")]
		public const int PiccOtherError = (int) -10299;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Picc_Protocol_Data_Err']"
		[global::Android.Runtime.Register ("Picc_Protocol_Data_Err")]
		public const int PiccProtocolDataErr = (int) -10204;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Picc_Protocol_Err']"
		[global::Android.Runtime.Register ("Picc_Protocol_Err")]
		public const int PiccProtocolErr = (int) -10207;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='PinPad_Deal_Error']"
		[global::Android.Runtime.Register ("PinPad_Deal_Error")]
		public const int PinPadDealError = (int) -7011;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='PinPad_Input_Cancel']"
		[global::Android.Runtime.Register ("PinPad_Input_Cancel")]
		public const int PinPadInputCancel = (int) -7004;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='PinPad_Input_Timeout']"
		[global::Android.Runtime.Register ("PinPad_Input_Timeout")]
		public const int PinPadInputTimeout = (int) -7009;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='PinPad_KeyIdx_Error']"
		[global::Android.Runtime.Register ("PinPad_KeyIdx_Error")]
		public const int PinPadKeyIdxError = (int) -7002;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='PinPad_Key_Len_Error']"
		[global::Android.Runtime.Register ("PinPad_Key_Len_Error")]
		public const int PinPadKeyLenError = (int) -7008;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='PinPad_No_Key_Error']"
		[global::Android.Runtime.Register ("PinPad_No_Key_Error")]
		public const int PinPadNoKeyError = (int) -7001;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='PinPad_No_Pin_Input']"
		[global::Android.Runtime.Register ("PinPad_No_Pin_Input")]
		public const int PinPadNoPinInput = (int) -7003;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='PinPad_Open_Or_Close_Error']"
		[global::Android.Runtime.Register ("PinPad_Open_Or_Close_Error")]
		public const int PinPadOpenOrCloseError = (int) -7010;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='PinPad_Other_Error']"
		[global::Android.Runtime.Register ("PinPad_Other_Error")]
		public const int PinPadOtherError = (int) -7999;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Printer_AddImg_Fail']"
		[global::Android.Runtime.Register ("Printer_AddImg_Fail")]
		public const int PrinterAddImgFail = (int) -1003;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Printer_AddPrnStr_Fail']"
		[global::Android.Runtime.Register ("Printer_AddPrnStr_Fail")]
		public const int PrinterAddPrnStrFail = (int) -1002;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Printer_Busy']"
		[global::Android.Runtime.Register ("Printer_Busy")]
		public const int PrinterBusy = (int) -1004;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Printer_Fault']"
		[global::Android.Runtime.Register ("Printer_Fault")]
		public const int PrinterFault = (int) -1007;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Printer_NoDevice']"
		[global::Android.Runtime.Register ("Printer_NoDevice")]
		public const int PrinterNoDevice = (int) -1010;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Printer_Other_Error']"
		[global::Android.Runtime.Register ("Printer_Other_Error")]
		public const int PrinterOtherError = (int) -1999;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Printer_PaperLack']"
		[global::Android.Runtime.Register ("Printer_PaperLack")]
		public const int PrinterPaperLack = (int) -1005;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Printer_Print_Fail']"
		[global::Android.Runtime.Register ("Printer_Print_Fail")]
		public const int PrinterPrintFail = (int) -1001;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Printer_TooHot']"
		[global::Android.Runtime.Register ("Printer_TooHot")]
		public const int PrinterTooHot = (int) -1008;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Printer_UnFinished']"
		[global::Android.Runtime.Register ("Printer_UnFinished")]
		public const int PrinterUnFinished = (int) -1009;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Printer_Wrong_Package']"
		[global::Android.Runtime.Register ("Printer_Wrong_Package")]
		public const int PrinterWrongPackage = (int) -1006;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Scanner_Customer_Exit']"
		[global::Android.Runtime.Register ("Scanner_Customer_Exit")]
		public const int ScannerCustomerExit = (int) -2001;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Scanner_Other_Error']"
		[global::Android.Runtime.Register ("Scanner_Other_Error")]
		public const int ScannerOtherError = (int) -2999;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='SerialPort_Connect_Fail']"
		[global::Android.Runtime.Register ("SerialPort_Connect_Fail")]
		public const int SerialPortConnectFail = (int) -4001;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='SerialPort_DisConnected']"
		[global::Android.Runtime.Register ("SerialPort_DisConnected")]
		public const int SerialPortDisConnected = (int) -4008;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='SerialPort_DisConnect_Fail']"
		[global::Android.Runtime.Register ("SerialPort_DisConnect_Fail")]
		public const int SerialPortDisConnectFail = (int) -4005;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='SerialPort_Fd_Error']"
		[global::Android.Runtime.Register ("SerialPort_Fd_Error")]
		public const int SerialPortFdError = (int) -4003;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='SerialPort_Invalid_Communication_Parameter']"
		[global::Android.Runtime.Register ("SerialPort_Invalid_Communication_Parameter")]
		public const int SerialPortInvalidCommunicationParameter = (int) -4007;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='SerialPort_Other_Error']"
		[global::Android.Runtime.Register ("SerialPort_Other_Error")]
		public const int SerialPortOtherError = (int) -4999;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='SerialPort_Port_Not_Open']"
		[global::Android.Runtime.Register ("SerialPort_Port_Not_Open")]
		public const int SerialPortPortNotOpen = (int) -4004;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='SerialPort_Send_Fail']"
		[global::Android.Runtime.Register ("SerialPort_Send_Fail")]
		public const int SerialPortSendFail = (int) -4002;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='SerialPort_Timeout_Receiving_Data']"
		[global::Android.Runtime.Register ("SerialPort_Timeout_Receiving_Data")]
		public const int SerialPortTimeoutReceivingData = (int) -4006;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='Success']"
		[global::Android.Runtime.Register ("Success")]
		public const int Success = (int) 0;

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/field[@name='TimeOut']"
		[global::Android.Runtime.Register ("TimeOut")]
		public const int TimeOut = (int) -3;
		/// <summary>
		/// Hides the inherited class_ref with the keyword new, so code that reads
		/// SdkResult.class_ref gets this Java class's handle instead of java.lang.Object's. The
		/// handle is read from the shared cache rather than looked up here.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				// Returns the handle held by the cached peer reference; the getter creates no new
				// JNI reference. Ownership therefore stays with _members, and a caller should use
				// the value without deleting it.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Base Java.Lang.Object members do their field and method lookups through this cache, so
		/// every inherited call resolves against com/dalvalin/oaf/apiv3/SdkResult.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Every SdkResult instance returns the same static cache. As a result, method and
			// field IDs resolved once through it are shared across all instances, not looked up
			// again for each object.
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType tell the Java.Lang.Object base which Java class and
		/// which managed type belong to this level of the hierarchy. Both are taken from _members,
		/// so they stay consistent with the class named in the JniPeerMembers override above.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// This is the same handle that class_ref returns. It is read from the peer reference
			// that _members holds for the Java class of SdkResult.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// The managed peer type is the typeof(SdkResult) value passed to the XAPeerMembers
			// constructor below. For a managed subclass, this therefore still reports SdkResult
			// and not the subclass.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// This wraps an existing Java object instead of creating one. The transfer value decides
		/// what happens to the handle: TransferLocalRef lets the wrapper take over and release a
		/// local reference, while DoNotTransfer leaves the caller's reference untouched. The
		/// runtime can use it when a Java SdkResult has to appear on the managed side.
		/// </summary>
		protected SdkResult (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// The string is the JNI class name, with slashes in place of dots, and the type argument
		/// ties it to this managed class. Because it is a static readonly initializer, it is set
		/// before any static member or constructor of SdkResult uses it, and it is never replaced
		/// afterwards.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/dalvalin/oaf/apiv3/SdkResult", typeof (SdkResult));

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.dalvalin.oaf.apiv3']/class[@name='SdkResult']/constructor[@name='SdkResult' and count(parameter)=0]"
		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe SdkResult () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base call passed IntPtr.Zero with DoNotTransfer, so normally no handle exists
			// yet. A nonzero handle means a Java object is already bound to this instance, and
			// creating another would leave a second Java object behind the same managed peer.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// This holds the reference to the newly allocated Java object between the two creation
			// steps below.
			global::Java.Interop.JniObjectReference reference;

			// Here "()V" is the JNI descriptor of a constructor that takes no arguments and
			// returns void. GetType() is passed instead of typeof(SdkResult) so the runtime can
			// pick the Java class that matches a managed subclass. The null means there are no
			// arguments.
			reference = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// This must run before FinishCreateInstance, because the constructor call that follows
			// works on this object's handle. With TransferLocalRef, the instance takes over the
			// local reference returned above, and the caller does not release that reference
			// itself.
			SetHandle (reference.Handle, JniHandleOwnership.TransferLocalRef);
			// This runs the no-argument Java constructor on the object that is now bound to this
			// instance. Only after this step is the Java side fully initialised, so the wrapper
			// should not be handed out before the constructor returns.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

	}
}

namespace Com.Dalvalin.Oaf.Apiv3.Device.Printer {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='AlignEnum']"
	[global::Android.Runtime.Register ("com/dalvalin/oaf/apiv3/device/printer/AlignEnum", DoNotGenerateAcw=true)]
	public sealed class AlignEnum : global::Java.Lang.Enum {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='AlignEnum']/field[@name='CENTER']"
		[global::Android.Runtime.Register ("CENTER")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum Center {
			// Each read of Center calls into Java to read the static field again. The getter
			// caches nothing on the managed side beyond what _members keeps for field IDs.
			get {
				// The lookup key joins the field name and its JNI type descriptor with a dot; both
				// parts have to match the Java class exactly. GetObject turns the returned local
				// reference into an AlignEnum wrapper and, because of TransferLocalRef, becomes
				// responsible for releasing that local reference.
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum> (_members.StaticFields.GetObjectValue ("CENTER.Lcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='AlignEnum']/field[@name='LEFT']"
		[global::Android.Runtime.Register ("LEFT")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum Left {
			// Left follows the same pattern as Center but reads the LEFT field. Keep the property
			// name, the Register name and the field key in step when editing.
			get {
				// The wrapper that comes back refers to the same Java object as the LEFT constant
				// in Java. Comparing two reads by their Java identity, for example with Equals,
				// therefore matches even if the managed wrappers differ.
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum> (_members.StaticFields.GetObjectValue ("LEFT.Lcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='AlignEnum']/field[@name='RIGHT']"
		[global::Android.Runtime.Register ("RIGHT")]
		public static global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum Right {
			// Right reads the RIGHT static field, using the same JNI static-field call as the
			// other two properties.
			get {
				// The descriptor after the dot names AlignEnum itself as the field type. If that
				// part differs from the Java declaration, the field lookup fails at run time
				// rather than when the code is built.
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum> (_members.StaticFields.GetObjectValue ("RIGHT.Lcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}
		/// <summary>
		/// This hides the base Java.Lang.Enum class_ref, so it yields the handle for the AlignEnum
		/// Java class taken from this type's own cache.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				// The returned value is the handle held by _members, not a new JNI reference, so
				// callers should not delete it.
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// This returns the AlignEnum cache, so lookups made through this property resolve against
		/// the enum's Java class and not against java.lang.Enum.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// This is the static _members instance that every AlignEnum wrapper shares.
			get { return _members; }
		}

		/// <summary>
		/// This reports the Java class handle for this level of the hierarchy. Because the class is
		/// sealed, no managed subclass can shift that level.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// This is the same handle that class_ref returns, and it comes from the shared cache.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Together with ThresholdClass, this pairs the Java class with typeof(AlignEnum) for the
		/// base class's checks.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// This is the managed type registered in _members, which is always AlignEnum here
			// because the class is sealed.
			get { return _members.ManagedPeerType; }
		}

		// This constructor is required for a DoNotGenerateAcw enum,
		// since Mono uses this constructor to create instances of the enum
		internal AlignEnum (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// This cache is created once per process when the type is first used. The Center, Left and
		/// Right getters, ValueOf and Values all go through its StaticFields and StaticMethods.
		/// </summary>
		static readonly JniPeerMembers _members =  new XAPeerMembers ("com/dalvalin/oaf/apiv3/device/printer/AlignEnum", typeof (AlignEnum));

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='AlignEnum']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;", "")]
		public static unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum ValueOf (string? p0)
		{
			// This converts the managed string into a new Java string local reference, which is
			// passed as the one argument of Java's valueOf.
			IntPtr native_p0 = JNIEnv.NewString (p0);
			// The try block makes sure the string reference is released whether valueOf returns
			// normally or the Java call throws.
			try {
				// One argument slot is reserved on the stack, so no heap allocation is needed for
				// this call. This is why the method is marked unsafe.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// This wraps the Java string handle as the first and only JNI argument.
				__args [0] = new JniArgumentValue (native_p0);
				// This calls the static valueOf(String) on the Java class. The match is exact and
				// case-sensitive, so "CENTER" finds the constant while "center" or an unknown name
				// makes Java's enum valueOf throw IllegalArgumentException. That exception
				// surfaces as a Java exception in managed code.
				var __rm = _members.StaticMethods.InvokeObjectMethod ("valueOf.(Ljava/lang/String;)Lcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;", __args);
				// The result refers to the same Java object as the matching static property; for
				// example, ValueOf("RIGHT") and Right point at one Java constant. TransferLocalRef
				// hands the returned local reference over to GetObject.
				return global::Java.Lang.Object.GetObject<global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// This deletes the string's local reference once the call has finished. JNI local
				// reference tables are limited, so a loop of ValueOf calls would otherwise keep
				// adding references until the calling frame returns.
				JNIEnv.DeleteLocalRef (native_p0);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/class[@name='AlignEnum']/method[@name='values' and count(parameter)=0]"
		[global::Android.Runtime.Register ("values", "()[Lcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;", "")]
		public static unsafe global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum[]? Values ()
		{
			// Java's enum values() returns a new array on each call. GetArray copies its elements
			// into a new managed AlignEnum[], and TransferLocalRef releases the Java array
			// reference afterwards. Changing the returned array therefore affects neither Java nor
			// later calls. The order of the elements follows the Java declaration.
			return (global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum[]?) JNIEnv.GetArray (_members.StaticMethods.InvokeObjectMethod ("values.()[Lcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;", null).Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum));
		}
	}
}
#pragma warning restore 1591
