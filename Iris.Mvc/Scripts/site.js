// Tells the server that JavaScript runs here: BaseController.IsJavaScriptEnabled reads the js=1 cookie.
document.cookie = "js=1; path=/";
