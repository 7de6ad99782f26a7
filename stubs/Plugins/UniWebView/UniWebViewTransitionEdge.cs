// Stand-in for the UniWebView plug-in's UniWebViewTransitionEdge (the edge a web view slides in from).
public enum UniWebViewTransitionEdge
{
    None,
}
