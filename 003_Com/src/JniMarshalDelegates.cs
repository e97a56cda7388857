internal delegate float _JniMarshal_PPLF_F (nint jnienv, nint klass, nint p0, float p1);
internal delegate void _JniMarshal_PPLF_V (nint jnienv, nint klass, nint p0, float p1);
internal delegate int _JniMarshal_PPLILL_I (nint jnienv, nint klass, nint p0, int p1, nint p2, nint p3);
internal delegate int _JniMarshal_PPLI_I (nint jnienv, nint klass, nint p0, int p1);
internal delegate void _JniMarshal_PPLI_V (nint jnienv, nint klass, nint p0, int p1);
internal delegate long _JniMarshal_PPLJ_J (nint jnienv, nint klass, nint p0, long p1);
internal delegate void _JniMarshal_PPLJ_V (nint jnienv, nint klass, nint p0, long p1);
internal delegate void _JniMarshal_PPLLII_V (nint jnienv, nint klass, nint p0, nint p1, int p2, int p3);
internal delegate int _JniMarshal_PPLLIL_I (nint jnienv, nint klass, nint p0, nint p1, int p2, nint p3);
internal delegate int _JniMarshal_PPLLIZ_I (nint jnienv, nint klass, nint p0, nint p1, int p2, bool p3);
/// <summary>
/// Four handles in and an int out, the shape of the appendPrnStr overloads whose four Java
/// parameters are all objects, such as String, FontEntity, AlignEnum, LineOptionEntity.
/// </summary>
internal delegate int _JniMarshal_PPLLLL_I (nint jnienv, nint klass, nint p0, nint p1, nint p2, nint p3);
internal delegate int _JniMarshal_PPLLL_I (nint jnienv, nint klass, nint p0, nint p1, nint p2);
internal delegate int _JniMarshal_PPLL_I (nint jnienv, nint klass, nint p0, nint p1);
internal delegate nint _JniMarshal_PPLL_L (nint jnienv, nint klass, nint p0, nint p1);
internal delegate void _JniMarshal_PPLL_V (nint jnienv, nint klass, nint p0, nint p1);
internal delegate bool _JniMarshal_PPLZ_Z (nint jnienv, nint klass, nint p0, bool p1);
internal delegate int _JniMarshal_PPL_I (nint jnienv, nint klass, nint p0);
internal delegate nint _JniMarshal_PPL_L (nint jnienv, nint klass, nint p0);
internal delegate void _JniMarshal_PPL_V (nint jnienv, nint klass, nint p0);
internal delegate void _JniMarshal_PPSS_V (nint jnienv, nint klass, short p0, short p1);
/// <summary>
/// Shape of startPrint, "(ZLcom/dalvalin/oaf/apiv3/device/printer/OnPrintListener;)I". The boolean
/// comes first, then the listener handle, and the result is an int.
/// </summary>
internal delegate int _JniMarshal_PPZL_I (nint jnienv, nint klass, bool p0, nint p1);
internal delegate nint _JniMarshal_PPZ_L (nint jnienv, nint klass, bool p0);
internal delegate void _JniMarshal_PPZ_V (nint jnienv, nint klass, bool p0);
internal delegate sbyte _JniMarshal_PP_B (nint jnienv, nint klass);
/// <summary>
/// No arguments beyond the two handles and an int result, matching getStatus and initPrinter, both
/// ()I.
/// </summary>
internal delegate int _JniMarshal_PP_I (nint jnienv, nint klass);
internal delegate nint _JniMarshal_PP_L (nint jnienv, nint klass);
internal delegate void _JniMarshal_PP_V (nint jnienv, nint klass);
internal delegate bool _JniMarshal_PP_Z (nint jnienv, nint klass);
