<%@ Application Codebehind="Global.asax.cs" Inherits="SanDoCarWebInterface.Global" Language="C#" %>
