<%@ Application Codebehind="Global.asax.cs" Inherits="LANNOFEN.Global" Language="C#" %>
