// Generated file of 002_Com that was missing from its sources: the _JniMarshal_* delegate types
// (one per native call shape: P = pointer, L = object handle, I/Z/C/B/S/J/F/D = int/bool/char/
// sbyte/short/long/float/double, after the '_' the result, V = void) that this part's bindings
// use, written in the form of 003_Com/src/JniMarshalDelegates.cs.
internal delegate void _JniMarshal_PPC_V (nint jnienv, nint klass, char p0);
internal delegate void _JniMarshal_PPIC_V (nint jnienv, nint klass, int p0, char p1);
internal delegate int _JniMarshal_PPIIILI_I (nint jnienv, nint klass, int p0, int p1, int p2, nint p3, int p4);
internal delegate void _JniMarshal_PPIII_V (nint jnienv, nint klass, int p0, int p1, int p2);
internal delegate int _JniMarshal_PPII_I (nint jnienv, nint klass, int p0, int p1);
internal delegate void _JniMarshal_PPII_V (nint jnienv, nint klass, int p0, int p1);
internal delegate int _JniMarshal_PPILI_I (nint jnienv, nint klass, int p0, nint p1, int p2);
internal delegate void _JniMarshal_PPIZ_V (nint jnienv, nint klass, int p0, bool p1);
internal delegate char _JniMarshal_PPI_C (nint jnienv, nint klass, int p0);
internal delegate int _JniMarshal_PPI_I (nint jnienv, nint klass, int p0);
internal delegate void _JniMarshal_PPI_V (nint jnienv, nint klass, int p0);
internal delegate bool _JniMarshal_PPI_Z (nint jnienv, nint klass, int p0);
internal delegate int _JniMarshal_PPLII_I (nint jnienv, nint klass, nint p0, int p1, int p2);
internal delegate int _JniMarshal_PPLIL_I (nint jnienv, nint klass, nint p0, int p1, nint p2);
internal delegate int _JniMarshal_PPLI_I (nint jnienv, nint klass, nint p0, int p1);
internal delegate void _JniMarshal_PPLL_V (nint jnienv, nint klass, nint p0, nint p1);
internal delegate int _JniMarshal_PPL_I (nint jnienv, nint klass, nint p0);
internal delegate void _JniMarshal_PPL_V (nint jnienv, nint klass, nint p0);
internal delegate int _JniMarshal_PPZ_I (nint jnienv, nint klass, bool p0);
internal delegate void _JniMarshal_PPZ_V (nint jnienv, nint klass, bool p0);
internal delegate char _JniMarshal_PP_C (nint jnienv, nint klass);
internal delegate int _JniMarshal_PP_I (nint jnienv, nint klass);
internal delegate nint _JniMarshal_PP_L (nint jnienv, nint klass);
internal delegate void _JniMarshal_PP_V (nint jnienv, nint klass);
internal delegate bool _JniMarshal_PP_Z (nint jnienv, nint klass);
