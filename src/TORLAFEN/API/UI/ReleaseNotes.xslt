<?xml version="1.0" encoding="utf-8"?>
<!-- Renders the release notes the update service returns (a serialized List<UpdateInfo>) as HTML for
     ReleaseNotesDialog: one section a version, newest first as the service sends them. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" encoding="utf-8" indent="yes"/>
  <xsl:template match="/">
    <html>
      <head>
        <style>
          body { font-family: Tahoma, Arial, sans-serif; font-size: 12px; }
          h2 { font-size: 14px; margin: 12px 0 4px 0; }
          .date { color: #666666; }
          .notes { white-space: pre-wrap; }
        </style>
      </head>
      <body>
        <xsl:if test="not(//*[local-name()='UpdateInfo'])">
          <p>No release notes.</p>
        </xsl:if>
        <xsl:for-each select="//*[local-name()='UpdateInfo']">
          <h2>
            <xsl:value-of select="*[local-name()='Title']"/>
            <xsl:text> </xsl:text>
            <xsl:value-of select="*[local-name()='Version']"/>
            <xsl:text> </xsl:text>
            <span class="date">(<xsl:value-of select="substring(*[local-name()='UpdateDate'], 1, 10)"/>)</span>
          </h2>
          <div class="notes"><xsl:value-of select="*[local-name()='ReleaseNotes']"/></div>
        </xsl:for-each>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
