<%-- Part of a stand-in for an EPiServer CMS site: its application, which runs the initialization modules. --%>
<%@ Application Language="C#" Inherits="EPiServer.Global" %>
