<%@ Application Codebehind="Global.asax.cs" Inherits="Iris.Mvc.MvcApplication" Language="C#" %>
