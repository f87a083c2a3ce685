<%@ Application Codebehind="Global.asax.cs" Inherits="Master.MvcApplication" Language="C#" %>
