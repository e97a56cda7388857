namespace LanviTia.UpdateServer {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void GetAvailableUpdateCompletedEventHandler(object sender, GetAvailableUpdateCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void GetUpdateUrlCompletedEventHandler(object sender, GetUpdateUrlCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.4084.0")]
    public delegate void GetUpdatesCompletedEventHandler(object sender, GetUpdatesCompletedEventArgs e);

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://obrarix.net/")]
    public enum PlatformTypes {
        Windows,
        Linux,
        MacOSX,
        Android
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.4084.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://obrarix.net/")]
    public enum ReleaseTypes {
        Stable,
        Beta,
        Alpha
    }
}
