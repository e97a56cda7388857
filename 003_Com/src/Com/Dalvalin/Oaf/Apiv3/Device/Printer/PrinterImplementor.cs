/*
 * Declares the C# side of the Java interface com/dalvalin/oaf/apiv3/device/printer/Printer, so
 * managed code can call its methods through JNI. Each member's Register attribute gives the Java
 * method name and its JNI signature. It also names a static handler on IPrinterInvoker in the
 * Android.Hardware.Dalvalin assembly, and the type-level attribute names that invoker. The eight
 * appendPrnStr overloads share one Java name and differ only in their signature strings, so a C#
 * parameter list and its signature must change together. Twelve members return the Java int as is,
 * while cutPaper, feedPaper, setGray, setLetterSpacing and setTypeface return nothing.
 */
using System;
using Android.Runtime;

namespace Com.Dalvalin.Oaf.Apiv3.Device.Printer {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']"
	[Register ("com/dalvalin/oaf/apiv3/device/printer/Printer", "", "Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker")]
	public partial interface IPrinter : IJavaObject, IDisposable, IJavaPeerable {

		/// <summary>
		/// Read-only property bound to the Java getter getStatus with signature ()I, so each read
		/// is a call into Java that returns an int. The Register attribute sits on the get accessor
		/// rather than the property because the Java side has only a method, and
		/// GetGetStatusHandler is the invoker hook named for it. A parameterless int call like this
		/// matches the _JniMarshal_PP_I shape: the two leading handles and an int result.
		/// </summary>
		int Status {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='getStatus' and count(parameter)=0]"
			[Register ("getStatus", "()I", "GetGetStatusHandler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")] get;
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendImage' and count(parameter)=2 and parameter[1][@type='android.graphics.Bitmap'] and parameter[2][@type='com.dalvalin.oaf.apiv3.device.printer.AlignEnum']]"
		[Register ("appendImage", "(Landroid/graphics/Bitmap;Lcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;)I", "GetAppendImage_Landroid_graphics_Bitmap_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Handler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")]
		int AppendImage (global::Android.Graphics.Bitmap? p0, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum? p1);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendPrnStr' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.dalvalin.oaf.apiv3.device.printer.FontEntity'] and parameter[3][@type='com.dalvalin.oaf.apiv3.device.printer.AlignEnum']]"
		[Register ("appendPrnStr", "(Ljava/lang/String;Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity;Lcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;)I", "GetAppendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Handler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")]
		int AppendPrnStr (string? p0, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity? p1, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendPrnStr' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.dalvalin.oaf.apiv3.device.printer.FontEntity'] and parameter[3][@type='com.dalvalin.oaf.apiv3.device.printer.AlignEnum'] and parameter[4][@type='com.dalvalin.oaf.apiv3.device.printer.LineOptionEntity']]"
		[Register ("appendPrnStr", "(Ljava/lang/String;Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity;Lcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;Lcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity;)I", "GetAppendPrnStr_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_Handler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")]
		int AppendPrnStr (string? p0, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity? p1, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum? p2, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity? p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendPrnStr' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='com.dalvalin.oaf.apiv3.device.printer.AlignEnum'] and parameter[4][@type='boolean']]"
		[Register ("appendPrnStr", "(Ljava/lang/String;ILcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;Z)I", "GetAppendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_ZHandler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")]
		int AppendPrnStr (string? p0, int p1, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum? p2, bool p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendPrnStr' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int'] and parameter[3][@type='com.dalvalin.oaf.apiv3.device.printer.AlignEnum'] and parameter[4][@type='com.dalvalin.oaf.apiv3.device.printer.LineOptionEntity']]"
		[Register ("appendPrnStr", "(Ljava/lang/String;ILcom/dalvalin/oaf/apiv3/device/printer/AlignEnum;Lcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity;)I", "GetAppendPrnStr_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_AlignEnum_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_Handler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")]
		int AppendPrnStr (string? p0, int p1, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.AlignEnum? p2, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity? p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendPrnStr' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.dalvalin.oaf.apiv3.device.printer.FontEntity']]"
		[Register ("appendPrnStr", "(Ljava/lang/String;Ljava/lang/String;Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity;)I", "GetAppendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Handler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")]
		int AppendPrnStr (string? p0, string? p1, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity? p2);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendPrnStr' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='com.dalvalin.oaf.apiv3.device.printer.FontEntity'] and parameter[4][@type='com.dalvalin.oaf.apiv3.device.printer.LineOptionEntity']]"
		[Register ("appendPrnStr", "(Ljava/lang/String;Ljava/lang/String;Lcom/dalvalin/oaf/apiv3/device/printer/FontEntity;Lcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity;)I", "GetAppendPrnStr_Ljava_lang_String_Ljava_lang_String_Lcom_dalvalin_oaf_apiv3_device_printer_FontEntity_Lcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_Handler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")]
		int AppendPrnStr (string? p0, string? p1, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.FontEntity? p2, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity? p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendPrnStr' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int'] and parameter[4][@type='boolean']]"
		[Register ("appendPrnStr", "(Ljava/lang/String;Ljava/lang/String;IZ)I", "GetAppendPrnStr_Ljava_lang_String_Ljava_lang_String_IZHandler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")]
		int AppendPrnStr (string? p0, string? p1, int p2, bool p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='appendPrnStr' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int'] and parameter[4][@type='com.dalvalin.oaf.apiv3.device.printer.LineOptionEntity']]"
		[Register ("appendPrnStr", "(Ljava/lang/String;Ljava/lang/String;ILcom/dalvalin/oaf/apiv3/device/printer/LineOptionEntity;)I", "GetAppendPrnStr_Ljava_lang_String_Ljava_lang_String_ILcom_dalvalin_oaf_apiv3_device_printer_LineOptionEntity_Handler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")]
		int AppendPrnStr (string? p0, string? p1, int p2, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.LineOptionEntity? p3);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='cutPaper' and count(parameter)=0]"
		[Register ("cutPaper", "()V", "GetCutPaperHandler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")]
		void CutPaper ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='feedPaper' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("feedPaper", "(I)V", "GetFeedPaper_IHandler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")]
		void FeedPaper (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='initPrinter' and count(parameter)=0]"
		[Register ("initPrinter", "()I", "GetInitPrinterHandler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")]
		int InitPrinter ();

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='setGray' and count(parameter)=1 and parameter[1][@type='com.dalvalin.oaf.apiv3.device.printer.GrayLevelEnum']]"
		[Register ("setGray", "(Lcom/dalvalin/oaf/apiv3/device/printer/GrayLevelEnum;)V", "GetSetGray_Lcom_dalvalin_oaf_apiv3_device_printer_GrayLevelEnum_Handler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")]
		void SetGray (global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.GrayLevelEnum? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='setLetterSpacing' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("setLetterSpacing", "(I)V", "GetSetLetterSpacing_IHandler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")]
		void SetLetterSpacing (int p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='setTypeface' and count(parameter)=1 and parameter[1][@type='android.graphics.Typeface']]"
		[Register ("setTypeface", "(Landroid/graphics/Typeface;)V", "GetSetTypeface_Landroid_graphics_Typeface_Handler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")]
		void SetTypeface (global::Android.Graphics.Typeface? p0);

		// Metadata.xml XPath method reference: path="/api/package[@name='com.dalvalin.oaf.apiv3.device.printer']/interface[@name='Printer']/method[@name='startPrint' and count(parameter)=2 and parameter[1][@type='boolean'] and parameter[2][@type='com.dalvalin.oaf.apiv3.device.printer.OnPrintListener']]"
		[Register ("startPrint", "(ZLcom/dalvalin/oaf/apiv3/device/printer/OnPrintListener;)I", "GetStartPrint_ZLcom_dalvalin_oaf_apiv3_device_printer_OnPrintListener_Handler:Com.Dalvalin.Oaf.Apiv3.Device.Printer.IPrinterInvoker, Android.Hardware.Dalvalin")]
		int StartPrint (bool p0, global::Com.Dalvalin.Oaf.Apiv3.Device.Printer.IOnPrintListener? p1);

	}
}
